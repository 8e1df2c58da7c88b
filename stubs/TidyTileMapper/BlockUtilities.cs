// Stands in for Tidy Tile Mapper's BlockUtilities: static helpers that read and change the cells
// of a BlockMap.
namespace DopplerInteractive.TidyTileMapper.Utilities
{
    public static class BlockUtilities
    {
        // The block in the cell (x, y, z), or null when it is empty or out of bounds.
        public static Block GetBlockAt(BlockMap map, int x, int y, int z)
        {
            return map.GetBlockAt(x, y, z);
        }

        // The block in the cell (x, y) of the first depth layer.
        public static Block GetBlockAt(BlockMap map, int x, int y)
        {
            return GetBlockAt(map, x, y, 0);
        }

        // Puts the block in the cell (x, y, z). The block that was there is destroyed when
        // destroyExisting, otherwise taken off the map. The stand-in has no variants to pick
        // and nothing to refresh around the cell, so randomise, variant, refresh and
        // refreshSurroundings change nothing.
        public static void AddBlockToMap(BlockMap map, Block block, bool randomise, int variant, bool refresh, int x, int y, int z, bool destroyExisting, bool refreshSurroundings)
        {
            map.SetBlockAt(x, y, z, block, destroyExisting);
        }

        // Empties the cell (x, y, z). Its block is destroyed when destroyBlock, otherwise taken
        // off the map. refresh changes nothing: there is nothing to refresh around the cell.
        public static void RemoveBlockFromMap(BlockMap map, int x, int y, int z, bool destroyBlock, bool refresh)
        {
            map.RemoveBlockAt(x, y, z, destroyBlock);
        }

        // Whether the cell (x, y, z) lies inside the map's bounds.
        public static bool IsWithinMapBounds(BlockMap map, int x, int y, int z)
        {
            return map.IsWithinBounds(x, y, z);
        }
    }
}
