using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Atavism
{
	public class BuildObjStats : DraggablePanel
	{

		[SerializeField] private GameObject modularStats;



		public override void Activate(object arg)
		{
			Debug.Log("BuildObjStats.Activate: arg = " + arg);
			Show();
		}

		public void Hide()
		{
			Debug.Log("BuildObjStats.Hide");
			gameObject.SetActive(false);
		}

		public void Show()
		{
			gameObject.SetActive(true);
			Debug.Log("BuildObjStats.Show");
		}

		/// <summary>
		/// Rebuilds the entries under modularStats from typeids. Its first child is copied as the
		/// template for every positive id, so it needs at least one child.
		/// </summary>
		public void BuildPanel(List<int> typeids)
		{
			//remove all children
			if(modularStats.transform.childCount > 0)
			{
				// Destroy only takes effect at the end of the frame, so child 0 is still there to
				// be copied in the loop below.
				for(int i = modularStats.transform.childCount - 1; i > -1; i--)
				{
					if(modularStats.transform.GetChild(i) != null)
					{
						Destroy(modularStats.transform.GetChild(i).gameObject);
					}                    
				}
			}

			for(int i = 0; i < typeids.Count; i++)
			{
				//store the ID
				int tid = typeids[i];

				Debug.Log("BuildObjectController.BuildPanel: slot " + i + ": type id = " + tid);

				// Ids of zero or below get no entry. For example, [5, 0, 7] produces two entries.
				if(tid > 0)
				{
					//get the template
					AtavismInventoryItem itemTemplate = AtavismClient.Instance.ItemTemplateManager.ClientItemTemplate(tid);

					//create the fields
					UGUIAtavismSlot newSlot = Instantiate(modularStats.transform.GetChild(0), modularStats.transform)
						.transform.GetChild(0).GetComponent<UGUIAtavismSlot>();


					//the title of this piece
					newSlot.GetComponent<UGUIAtavismSocket>().GetSocketName = () => { return itemTemplate.name; };

					//the item's icon to symbolize which slot we're looking at
					newSlot.GetComponent<UGUIAtavismSocket>().GetIcon = () => { return itemTemplate.Icon; };
				}
			}
		}
	}
}
