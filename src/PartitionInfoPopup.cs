/*
 * Fills a draggable popup from a WorldSelection passed to Activate. The title shows the selection,
 * and seven input fields show the record's name, description, category, origin node, add time,
 * rotation and position, in that order. Show runs before the cast, so the panel becomes visible
 * even when the cast fails.
 */
using Atavism;

using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PartitionInfoPopup : DraggablePanel
{
	[SerializeField] private Text title;
	[SerializeField] private List<TMP_InputField> fields;

	public override void Activate(object arg)
	{
		Debug.LogError("PartitionInfoPopup.Activate: arg = " + arg);
		//show the panel
		Show();

		//get the stats and push them to the fields
		WorldSelection info = (WorldSelection)arg;
		title.text = info.select.ToString();
		// The fields are indexed 0 to 6, so the list needs at least seven entries in this order,
		// or this throws ArgumentOutOfRangeException.
		fields[0].text = info.record.info.name;
		fields[1].text = info.record.info.description;
		fields[2].text = info.record.info.category.ToString();
		fields[3].text = info.record.info.orignode.ToString();
		fields[4].text = info.record.info.addtime.ToString();
		fields[5].text = info.record.info.rotation.ToString();
		fields[6].text = info.record.info.position.ToString();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		UpdateCloseButton();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
