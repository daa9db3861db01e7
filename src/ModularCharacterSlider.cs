using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MCF slider modifier that assigns what automatically to the CharacterSelectCreationManager.
/// </summary>
public class ModularCharacterSlider : MonoBehaviour
{
    public TextMeshProUGUI label;
    public Slider slider;
    public string dna;

    /// <summary>
    /// CharacterSelectionCreationManager.Instance must exist whenever this is called.
    /// </summary>
    public void Assign()
    {
        Atavism.CharacterSelectionCreationManager.Instance.RegisterModularCharacterSlider(this);
    }
}
