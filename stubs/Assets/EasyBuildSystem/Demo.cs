// Replacement of the Easy Build System demo components that Demo_Upgradable_Interaction uses.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Something the player can look at (Show, Hide) and use (Interaction).</summary>
public abstract class Demo_Interactable : MonoBehaviour
{
	public abstract string InteractionMessage { get; }
	public abstract void Show(Vector3 point);
	public abstract void Hide();
	public abstract void Interaction();
}

/// <summary>Shows a text at a point; its Label is set by the scene.</summary>
public class Demo_UI_Tooltip : MonoBehaviour
{
	public static Demo_UI_Tooltip Instance { get; private set; }

	public Text Label;

	private void Awake()
	{
		Instance = this;
	}

	public void Show(Vector3 point, string text)
	{
		Label.text = text;
		Label.transform.position = point;
		Label.gameObject.SetActive(true);
	}

	public void Hide()
	{
		Label.gameObject.SetActive(false);
	}
}

/// <summary>The logs the player carries: their slots and the tags of the carried elements.</summary>
public class PickableController : MonoBehaviour
{
	public static PickableController Instance { get; private set; }

	public List<LogSlot> Slots = new List<LogSlot>();
	public List<string> TempElements = new List<string>();

	private void Awake()
	{
		Instance = this;
	}
}

/// <summary>A piece built up element by element; the elements start inactive.</summary>
public class AddonTheForestLike : MonoBehaviour
{
	public GameObject[] Elements = new GameObject[0];

	public int GetCurrentProgression() => Elements.Count(e => e.activeSelf);

	public bool IsCompleted() => Elements.All(e => e.activeSelf);

	/// <summary>Activates the first inactive element with that tag.</summary>
	public void Upgrade(string tag)
	{
		Elements.FirstOrDefault(e => !e.activeSelf && e.CompareTag(tag))?.SetActive(true);
	}
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Piece
{
	/// <summary>Preview until the piece is placed, then Realized.</summary>
	public enum PieceState { Preview, Realized }

	public class PieceBehaviour : MonoBehaviour
	{
		public PieceState CurrentState;
	}
}
