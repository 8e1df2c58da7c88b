[System.Serializable]
public partial class Gizmo : UnityEngine.MonoBehaviour
{
    public Gizmo ( ) {
        // Default icon name, which OnDrawGizmos passes to Gizmos.DrawIcon.
        this.filename = "Ball";
    }
    public virtual void Start ( ) {
    }
    public virtual void Update ( ) {
    }
    public virtual void OnDrawGizmos ( ) {
        // Unity looks up the icon by this name in the project's Assets/Gizmos folder.
        UnityEngine.Gizmos.DrawIcon ( this.transform.position, this.filename, this.allowScaling );
    }
    public virtual void Main ( ) {
    }
}
