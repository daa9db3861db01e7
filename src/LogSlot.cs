/*
 * Serializable slot pairing a scene object with an availability flag; Show and Hide toggle that
 * object's active state.
 */
using System;
using UnityEngine;

[Serializable]
public class LogSlot
{
    #region Fields and Properties

    public GameObject Object;

    [HideInInspector]
    public bool IsAvailable = false;

    #endregion

    #region Methods

    public void Show()
    {
        this.Object.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.Object.gameObject.SetActive(false);
    }

	#endregion
}
