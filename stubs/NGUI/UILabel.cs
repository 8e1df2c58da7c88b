// Stands in for NGUI's UILabel: a text widget. Only the text is kept; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    // The text the label shows.
    public string text = "";
}
