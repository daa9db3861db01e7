using Atavism;
using UnityEngine;

/// <summary>
/// Attached to Image with color - assigned on each color in the Color panel.
/// </summary>
public class ModularCharacterColorButton : MonoBehaviour
{
    public ModularCharacterColor panel;
    public void ColorClicked()
    {
        // The Image on this button supplies the colour, so the swatch shown is the colour applied.
        // panel must be assigned.
        var color = gameObject.GetComponent<UnityEngine.UI.Image>().color;

        panel.AdjustColor(color);
    }
}
