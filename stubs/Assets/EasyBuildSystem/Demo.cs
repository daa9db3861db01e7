// Replacement of the Easy Build System demo components that Demo_Upgradable_Interaction uses.
using System.Collections.Generic;
using UnityEngine;

public class Demo_Interactable : MonoBehaviour
{
	public virtual string InteractionMessage => "";
	public virtual void Show(Vector3 point) { }
	public virtual void Hide() { }
	public virtual void Interaction() { }
}

public class Demo_UI_Tooltip : MonoBehaviour
{
	public static Demo_UI_Tooltip Instance { get; private set; }

	public void Show(Vector3 point, string text) { }
	public void Hide() { }
}

public class PickableController : MonoBehaviour
{
	public static PickableController Instance { get; private set; }

	public List<LogSlot> Slots = new List<LogSlot>();
	public List<string> TempElements = new List<string>();
}

public class AddonTheForestLike : MonoBehaviour
{
	public GameObject[] Elements = new GameObject[0];

	public int GetCurrentProgression() => 0;
	public bool IsCompleted() => false;
	public void Upgrade(string tag) { }
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Piece
{
	public enum PieceState { Queue, Realized }

	public class PieceBehaviour : MonoBehaviour
	{
		public PieceState CurrentState;
	}
}
