/*
 * Lets the player place carried items onto an AddonTheForestLike piece: the tooltip shows
 * progress, and each interaction uses one pickable slot to upgrade the piece.
 */
using System.Linq;
using UnityEngine;

public class Demo_Upgradable_Interaction : Demo_Interactable
{
#region Methods

    /// <summary>
    /// Progress is the current progression over the element count, for example 2/5.
    /// </summary>
    public override string InteractionMessage => string.Format("Press <b>F</b> To Place.\nProgression : {0}/{1}", GetComponent<AddonTheForestLike>().GetCurrentProgression(), GetComponent<AddonTheForestLike>().Elements.Length);

	public override void Show(Vector3 point)
    {
        if (GetComponent<AddonTheForestLike>() == null)
            return;

        if (GetComponent<AddonTheForestLike>().IsCompleted())
            return;

        Demo_UI_Tooltip.Instance.Show(point, InteractionMessage);
    }

    public override void Hide()
    {
        Demo_UI_Tooltip.Instance.Hide();
    }

    public override void Interaction()
    {
        // Slots are scanned from last to first, and only the first available one is used.
        for (int i = PickableController.Instance.Slots.Count - 1; i >= 0; --i)
        {
            var slot = PickableController.Instance.Slots[i];

            if (slot.IsAvailable && !GetComponent<AddonTheForestLike>().IsCompleted())
            {
                // Any failed check returns from the whole method instead of trying another slot.
                if (GetComponent<EasyBuildSystem.Features.Scripts.Core.Base.Piece.PieceBehaviour>().CurrentState != EasyBuildSystem.Features.Scripts.Core.Base.Piece.PieceState.Realized)
                    return;

                // check if slot has available item
                for (int j = 0; j < PickableController.Instance.TempElements.Count; ++j)
                {
                    // Every tag in TempElements needs an inactive element with that tag, but only
                    // TempElements[0] is passed to Upgrade.
                    if (GetComponent<AddonTheForestLike>().Elements.FirstOrDefault(X => !X.gameObject.activeSelf && X.tag == PickableController.Instance.TempElements[j]) == null)
                    {
                        // no available item
                        return;
                    }
                }

                // item and slot is available
                slot.IsAvailable = false;
                slot.Hide();
                GetComponent<AddonTheForestLike>().Upgrade(PickableController.Instance.TempElements[0]);
                break;
            }
        }
    }

	#endregion
}
