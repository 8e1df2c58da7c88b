// Stands in for NGUI's UISprite: a widget that shows one sprite of an atlas. The sprite's name
// is kept; nothing is drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    // The name of the sprite shown, as listed in the atlas.
    public string spriteName = "";

    // NGUI resizes the widget to the sprite's pixel size here. The stand-in has no pixels, so
    // there is nothing to do.
    public void MakePixelPerfect()
    {
    }
}
