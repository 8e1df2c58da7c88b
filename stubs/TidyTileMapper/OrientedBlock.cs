// Stands in for Tidy Tile Mapper's OrientedBlock: a block that knows its cell and its map. The
// map fills in x, y and blockMap when the block is put in a cell.
using UnityEngine;

public class OrientedBlock : Block
{
    // The block's column in its map.
    public int x;

    // The block's row in its map.
    public int y;

    // The map the block was last put in.
    public BlockMap blockMap;
}
