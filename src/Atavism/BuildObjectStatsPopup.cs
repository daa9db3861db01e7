/*
 * Shows a draggable popup whose text comes from Activate's argument, cast to string, so an
 * argument of any other non-null type throws.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Atavism
{
	public class BuildObjectStatsPopup : DraggablePanel
	{


		public Text statsText;

		public override void Activate(object arg)
		{
			Debug.LogError("BuildObjectStatsPopup.Activate: arg = " + arg);
			string info = (string)arg;
			Show();
			statsText.text = info;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

	}

}
