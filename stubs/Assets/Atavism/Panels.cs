// Replacement of the Atavism client's UI panel base and the inventory and world building types
// that the panels read.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Atavism
{
	public class UGUIPanel : MonoBehaviour
	{
		public RectTransform TargetWindow;
		public Button UGUICloseButton;
		public Text Title;
		public Text TitleName;

		public bool IsActive { get; set; }

		protected virtual void Start() { }
		public virtual void SetPanelName(string title) { }
		public virtual void Activate(object arg) { }
		public void UpdateCloseButton() { }
	}

	public class UGUIManager
	{
		public static UGUIManager Instance { get; } = new UGUIManager();

		public float GetCanvasScaleFactor { get; set; } = 1f;
	}

	public class AtavismInventoryItem
	{
		public string name;
		public Sprite Icon;
	}

	public class ItemTemplateManager
	{
		public AtavismInventoryItem ClientItemTemplate(int templateId) => null;
	}

	public class AtavismClient
	{
		public static AtavismClient Instance { get; } = new AtavismClient();

		public float ClientToPixelFactor { get; set; } = 1f;
		public ItemTemplateManager ItemTemplateManager { get; } = new ItemTemplateManager();
	}

	public class UGUIAtavismSlot : MonoBehaviour
	{
	}

	public class UGUIAtavismSocket : MonoBehaviour
	{
		public Func<string> GetSocketName;
		public Func<Sprite> GetIcon;
	}

	public class WorldSelection
	{
		public class Info
		{
			public string name;
			public string description;
			public int category;
			public long orignode;
			public long addtime;
			public Quaternion rotation;
			public Vector3 position;
		}

		public class Record
		{
			public Info info = new Info();
		}

		public int select;
		public Record record = new Record();
	}

	public class Auction { }
	public class AtavismCraftingRecipe { }
	public class UGUIAtavismActivatable : MonoBehaviour { }
}
