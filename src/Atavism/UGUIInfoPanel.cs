/*
 * An info panel whose close button, if assigned, plays the child Animator's Close state. A close
 * while already inactive returns early.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Atavism
{
    public class UGUIInfoPanel : UGUIPanel
    {
        public RectTransform[] panelItems;

        protected override void Start()
        {
            if (UGUICloseButton != null)
                UGUICloseButton.onClick.AddListener(ClosePanelButtonPressed);
        }

        private void ClosePanelButtonPressed()
        {
            ClosePanel();
        }

        public void ClosePanel()
        {
            Debug.Log("UGUIInfoPanel.ClosePanel: ");

            if (!IsActive)
                return;
            IsActive = false;
            gameObject.GetComponentInChildren<Animator>().Play("Close");
        }

        public override void SetPanelName(string title)
        {
            Title.text = title;
            // TitleName keeps at most two characters: "Armor" gives "Ar", and "A" stays "A".
            if (Title.text.Length > 2)
                TitleName.text = Title.text.Substring(0, 2);
            else
                TitleName.text = Title.text;
        }
    }
}
