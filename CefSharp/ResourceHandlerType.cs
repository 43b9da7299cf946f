namespace CefSharp
{
    /// <summary>
    /// Explicit values keep each member's number fixed even if members are reordered.
    /// </summary>
    public enum ResourceHandlerType
    {
        Stream = 0,
        File = 1
    }
}
