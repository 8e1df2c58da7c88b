// Stands in for Tidy Tile Mapper's EntityController (global namespace, as LaserBlock, FlowerBlock
// and GroundBlock use it without a using): the one object that says whether an entity may move
// into a cell. No constraints are ever set up here, so every cell is allowed.
public class EntityController
{
    private static EntityController instance;

    // The one controller, made on first use.
    public static EntityController GetInstance()
    {
        if (instance == null)
        {
            instance = new EntityController();
        }
        return instance;
    }

    // Whether an entity may move into the cell (x, y, z): always, since nothing constrains the
    // move.
    public bool CanMoveTo(int x, int y, int z)
    {
        return true;
    }
}
