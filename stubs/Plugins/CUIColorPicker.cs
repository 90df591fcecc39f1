// Stands in for the CUIColorPicker colour picker asset: only holds the picked colour.
using UnityEngine;

public class CUIColorPicker : MonoBehaviour
{
    public Color Color { get; set; }
}
