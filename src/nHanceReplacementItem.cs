/*
 * ScriptableObject asset, created from the editor's Create menu, holding a replacement model and
 * its material.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "BelneTra/nHanceReplacementItem", order = 800)]
public class nHanceReplacementItem : ScriptableObject
{
    #region Fields and Properties

    public GameObject modelReplacement;

    public Material modelMaterial;

	#endregion
}
