using UnityEngine;

/// <summary>
/// Class added to ColorPicker to be found and worked on if found in a scene.
/// </summary>
public class AtavismPicker : MonoBehaviour
{
    /// <summary>
    /// This only holds the reference and has no behaviour of its own.
    /// </summary>
    public ColorPicker picker;
}
