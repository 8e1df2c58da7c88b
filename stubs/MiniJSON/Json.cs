// Stands in for the MiniJSON library. InitialTutorialHandler imports its namespace but calls
// nothing in it, so the class is empty.
namespace MiniJSON
{
    public static class Json
    {
    }
}
