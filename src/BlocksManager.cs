/*
 * MonoBehaviour that holds a serialized BlockMap and declares a set of block states, with a static
 * helper that steps a block name to the next number.
 */
using UnityEngine;

public class BlocksManager : MonoBehaviour {
	[SerializeField]
	public BlockMap map;
	
	//***************************************************************************

	public enum BlockState : int {
		S_Normal,
		S_FreezTime,
		S_Explosion,
		S_Remove
	}

	//***************************************************************************
	//***** Unity Functions

	//***************************************************************************	

	void Awake()
	{
		this.TreatBlocks ();
	}	

	//***************************************************************************	
	//***** Private Functions
	
	private void TreatBlocks()
	{
	}
	
	//***************************************************************************	
	//***** Public Functions 	

	public static string ChangeName(string blockName)
	{
		// Drops the first five characters and parses the rest, so "Block7" becomes "Block8"; a
		// shorter name or a non-numeric suffix throws.
		string BlockNumString = blockName.Substring(5);
		int BlockNum = int.Parse(BlockNumString)+1;
		return "Block"+BlockNum.ToString();
	}
	
	
	public void SoundBlock()
	{
		
	}
	//***************************************************************************	
}
