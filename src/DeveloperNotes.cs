/*
 * Holds free-form developer notes as an editable multi-line text field on a component.
 */
using UnityEngine;

public class DeveloperNotes : MonoBehaviour
{
    [TextArea(10,1000)]
    [SerializeField] public string notes = "- Add notes here";

}
