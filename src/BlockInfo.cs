using UnityEngine;

/// <summary>
/// The base of every block behaviour. SQLiteManager sets blockID and the string attributes by
/// name; DatabaseGetter.BuildMap sets the moving, offset, axis and speed fields. A block with
/// MovingLeft or MovingRight lets its child patrol that many cells either way along patrolAxis.
/// </summary>
public class BlockInfo : MonoBehaviour
{
	public int blockID;
	public string NumberOfHits;
	public int MovingLeft;
	public int MovingRight;
	public float xOffset;
	public float yOffset;
	public PatrollingEntity.PatrolAxis patrolAxis;
	public float Speed;
	public GameObject blockChild;

	protected virtual void Start()
	{
		if (transform.childCount == 0)
			return;
		blockChild = transform.GetChild(0).gameObject;

		if (MovingLeft != 0 || MovingRight != 0)
		{
			// The child leaves the block and patrols on its own; hits on it reach this block
			// through parentBlock.
			OrientedBlock cell = GetComponent<OrientedBlock>();
			OCDPatrollingEntity patrol = blockChild.AddComponent<OCDPatrollingEntity>();
			patrol.parentBlock = cell;
			patrol.parentMap = cell.blockMap;
			patrol.x = cell.x;
			patrol.y = cell.y;
			patrol.patrolAxis = patrolAxis;
			patrol.cellsLeft = MovingLeft;
			patrol.cellsRight = MovingRight;
			patrol.speed = Speed;
			blockChild.transform.parent = null;
		}
	}

	public virtual void Hit()
	{
	}

	public virtual void Hit(bool value)
	{
	}

	public virtual void Hit(bool value, GameObject ball)
	{
	}
}
