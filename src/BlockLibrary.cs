using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the "BlockLibrary" object and holds the block prefabs, named as the Block table's
/// BlockNumber and the MapBlocks rows name them.
/// </summary>
public class BlockLibrary : MonoBehaviour
{
	public List<Block> blocks = new List<Block>();

	/// <summary>
	/// The first block with that name, or null.
	/// </summary>
	public Block GetBlockByName(string blockName)
	{
		for (int i = 0; i < blocks.Count; i++)
		{
			if (blocks[i] != null && blocks[i].name == blockName)
				return blocks[i];
		}
		return null;
	}
}
