// Replacement of the Atavism client's UI panel base and the inventory and world building types
// that the panels read.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Atavism
{
	/// <summary>Base of the UI windows: a shown panel is active, and its close button hides it.</summary>
	public class UGUIPanel : MonoBehaviour
	{
		public RectTransform TargetWindow;
		public Button UGUICloseButton;
		public Text Title;
		public Text TitleName;

		public bool IsActive { get; set; }

		private void OnEnable() { IsActive = true; }
		private void OnDisable() { IsActive = false; }

		protected virtual void Start()
		{
			if (UGUICloseButton != null)
				UGUICloseButton.onClick.AddListener(() => gameObject.SetActive(false));
		}

		public virtual void SetPanelName(string title) { Title.text = title; }
		public virtual void Activate(object arg) { gameObject.SetActive(true); }

		/// <summary>Shows the close button while the panel is active.</summary>
		public void UpdateCloseButton()
		{
			if (UGUICloseButton != null)
				UGUICloseButton.gameObject.SetActive(IsActive);
		}
	}

	public class UGUIManager
	{
		public static UGUIManager Instance { get; } = new UGUIManager();

		/// <summary>The UI canvas's scale factor, which the host's canvas sets.</summary>
		public float GetCanvasScaleFactor { get; set; } = 1f;
	}

	public class AtavismInventoryItem
	{
		public string name;
		public Sprite Icon;
	}

	public class ItemTemplateManager
	{
		/// <summary>The item templates the game server sent, by template id.</summary>
		internal readonly Dictionary<int, AtavismInventoryItem> _templates = new Dictionary<int, AtavismInventoryItem>();

		public AtavismInventoryItem ClientItemTemplate(int templateId) => _templates.TryGetValue(templateId, out var item) ? item : null;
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
