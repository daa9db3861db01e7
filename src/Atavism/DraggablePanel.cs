/*
 * Lets a panel be raised and dragged. A press moves it last among its siblings so it draws on top.
 * Dragging moves TargetWindow, or resizes the scaler when one is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Atavism
{
	/// <summary>
	/// This class will cause panel to be dragged across screen.
	/// </summary>
	public class DraggablePanel : UGUIPanel, IPointerDownHandler, IDragHandler
	{
		[SerializeField] private RectTransform scaler = null;
		public void OnPointerDown(PointerEventData eventData)
		{
			transform.SetAsLastSibling();
		}

		public void OnDrag(PointerEventData eventData)
		{
			if(scaler == null)
				TargetWindow.localPosition += new Vector3(eventData.delta.x, eventData.delta.y, 0) * UGUIManager.Instance.GetCanvasScaleFactor;
			else
			{
				TargetWindow.localPosition = new Vector3(TargetWindow.localPosition.x, TargetWindow.localPosition.y, 0);

				// The pointer delta is scaled, so a 10-pixel drag adds 10 × ClientToPixelFactor to
				// the width and the height.
				scaler.sizeDelta += new Vector2(eventData.delta.x, eventData.delta.y) * AtavismClient.Instance.ClientToPixelFactor;
			}

		}
	}    
}
