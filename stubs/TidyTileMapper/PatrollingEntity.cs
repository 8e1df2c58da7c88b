// Stands in for Tidy Tile Mapper's PatrollingEntity: the base of a block that patrols its map
// along one axis. The game's OCDPatrollingEntity does the moving; this keeps where it is.
using UnityEngine;

public class PatrollingEntity : MonoBehaviour
{
    // The axis a patrol runs along (stored as 0 and 1 in the game's database).
    public enum PatrolAxis
    {
        X,
        Y
    }

    // The axis this entity patrols along.
    public PatrolAxis patrolAxis;

    // The cell the entity is in.
    public int x;
    public int y;

    // The map the entity moves on.
    public BlockMap parentMap;

    // The block the entity moves.
    public Block parentBlock;
}
