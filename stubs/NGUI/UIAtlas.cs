// Stands in for NGUI's UIAtlas: a sprite atlas. A reference atlas points at the atlas that
// really holds the sprites through its replacement; only that link is kept.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    // The atlas that this one hands on to, or null.
    public UIAtlas replacement;
}
