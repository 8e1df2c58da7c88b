/// <summary>
/// The serialized fields of Gizmo: the icon's file name and whether it scales with the view.
/// </summary>
public partial class Gizmo
{
    public string filename;
    public bool allowScaling = true;
}
