#nullable enable
namespace Raltefen.Desktop.Browser.Properties;

/// <summary>
///     Строго типизированный доступ к ресурсам приложения.
/// </summary>
internal static class Resources
{
    private static System.Resources.ResourceManager? _resourceManager;

    internal static System.Resources.ResourceManager ResourceManager =>
        _resourceManager ??= new System.Resources.ResourceManager("Raltefen.Desktop.Browser.Properties.Resources", typeof(Resources).Assembly);

    internal static System.Globalization.CultureInfo? Culture { get; set; }

    /// <summary>
    ///     Значок окна приложения.
    /// </summary>
    internal static System.Drawing.Icon icon => (System.Drawing.Icon)ResourceManager.GetObject("icon", Culture)!;
}
