// Stands in for Tidy Tile Mapper's BlockMap: a grid of cells (x, y, depth) each holding at most
// one block. Block objects are children of a chunk object ("Chunk") that is a child of the map,
// laid out one unit per cell.
using System.Collections.Generic;
using UnityEngine;

public class BlockMap : MonoBehaviour
{
    // The map's bounds in cells: x runs over 0..width-1, y over 0..height-1, depth over
    // 0..depth-1.
    public int width = 20;
    public int height = 20;
    public int depth = 1;

    // The block in each filled cell.
    private Dictionary<(int x, int y, int depth), Block> cells = new Dictionary<(int x, int y, int depth), Block>();

    // Puts the block in the cell. The block that was there is taken out of the map: destroyed
    // when destroyExisting, otherwise taken off the map's chunk. Does nothing outside the bounds.
    public void SetBlockAt(int x, int y, int depth, Block b, bool destroyExisting)
    {
        if (!IsWithinBounds(x, y, depth))
        {
            return;
        }
        var key = (x, y, depth);

        Block existing;
        if (cells.TryGetValue(key, out existing) && existing != null && existing != b)
        {
            TakeOut(existing, destroyExisting);
        }
        cells.Remove(key);

        if (b == null)
        {
            return;
        }

        // A block moves: it leaves the cell it was in.
        foreach (KeyValuePair<(int x, int y, int depth), Block> cell in cells)
        {
            if (cell.Value == b)
            {
                cells.Remove(cell.Key);
                break;
            }
        }

        cells[key] = b;

        OrientedBlock oriented = b as OrientedBlock;
        if (oriented == null)
        {
            oriented = b.gameObject.GetComponent<OrientedBlock>();
        }
        if (oriented != null)
        {
            oriented.x = x;
            oriented.y = y;
            oriented.blockMap = this;
        }

        LayOut(b, x, y);
    }

    // The block in the cell, or null when the cell is empty, its block was destroyed, or it lies
    // outside the bounds.
    public Block GetBlockAt(int x, int y, int depth)
    {
        if (!IsWithinBounds(x, y, depth))
        {
            return null;
        }
        var key = (x, y, depth);
        Block b;
        if (!cells.TryGetValue(key, out b))
        {
            return null;
        }
        if (b == null)
        {
            cells.Remove(key);
            return null;
        }
        return b;
    }

    // Lays every block in the map out on its chunk at its cell, and forgets blocks that were
    // destroyed.
    public void RefreshMap()
    {
        List<(int x, int y, int depth)> gone = new List<(int x, int y, int depth)>();
        foreach (KeyValuePair<(int x, int y, int depth), Block> cell in cells)
        {
            if (cell.Value == null)
            {
                gone.Add(cell.Key);
            }
            else
            {
                LayOut(cell.Value, cell.Key.x, cell.Key.y);
            }
        }
        foreach (var key in gone)
        {
            cells.Remove(key);
        }
    }

    // Whether the cell lies inside the map's bounds.
    internal bool IsWithinBounds(int x, int y, int depth)
    {
        return x >= 0 && x < width && y >= 0 && y < height && depth >= 0 && depth < this.depth;
    }

    // Empties the cell. Its block is destroyed when destroyBlock, otherwise taken off the chunk.
    internal void RemoveBlockAt(int x, int y, int depth, bool destroyBlock)
    {
        Block b = GetBlockAt(x, y, depth);
        cells.Remove((x, y, depth));
        if (b != null)
        {
            TakeOut(b, destroyBlock);
        }
    }

    // Makes the block a child of the chunk, at its cell.
    private void LayOut(Block b, int x, int y)
    {
        Transform chunk = GetChunk();
        if (b.transform.parent != chunk)
        {
            b.transform.parent = chunk;
        }
        b.transform.localPosition = new Vector3(x, y, 0f);
    }

    private void TakeOut(Block b, bool destroy)
    {
        if (destroy)
        {
            Destroy(b.gameObject);
        }
        else
        {
            b.transform.parent = null;
        }
    }

    // The chunk object under the map, made on first use.
    private Transform GetChunk()
    {
        Transform chunk = transform.FindChild("Chunk");
        if (chunk == null)
        {
            GameObject go = new GameObject("Chunk");
            chunk = go.transform;
            chunk.parent = transform;
            chunk.localPosition = Vector3.zero;
        }
        return chunk;
    }
}
