// Replacement of the ColorPicker asset's component: only its type is named (AtavismPicker.picker).
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
}
