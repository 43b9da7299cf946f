namespace CefSharp.Enums
{
    /// <summary>
    /// Specifies how canvas is handled.
    /// </summary>
    public enum CanvasMode
    {
        /// <summary>
        /// Allow real canvas
        /// </summary>
        Real,

        /// <summary>
        /// Block canvas
        /// </summary>
        Block,

        /// <summary>
        /// Fake canvas
        /// </summary>
        Fake
    }
}
