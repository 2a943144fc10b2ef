namespace BrariVan.Utility.Common
{
    /// <summary>
    /// Times a traced call.
    /// </summary>
    public class Stopwatch : System.Diagnostics.Stopwatch
    {
    }
}
