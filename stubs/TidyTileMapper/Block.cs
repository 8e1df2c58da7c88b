// Stands in for Tidy Tile Mapper's Block: a component of an object that sits in one cell of a
// BlockMap.
using UnityEngine;

public class Block : MonoBehaviour
{
    // A block that stands for nothing: what moves may pass through it.
    public bool isNullBlock;

    // A block that is there but counts as an empty cell.
    public bool actAsEmptyBlock;

    // Chooses which of the block's looks it shows. The stand-in has no looks.
    public void SetVariant(int variant)
    {
    }
}
