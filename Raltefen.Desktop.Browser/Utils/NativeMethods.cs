using System.Runtime.InteropServices;

namespace Raltefen.Desktop.Browser.Utils;

/// <summary>
///     Вызовы Windows API, через которые второй запуск возвращает окно первого.
/// </summary>
internal static class NativeMethods
{
    /// <summary>WM_APP + 1: окно другого экземпляра должно вернуться.</summary>
    public const int WmAppRestore = 0x8001;

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindow(string? className, string windowName);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    ///     Находит окно по заголовку и посылает ему <see cref="WmAppRestore" />.
    /// </summary>
    /// <returns>false, если окно не найдено.</returns>
    public static bool BringBack(string windowTitle)
    {
        var window = FindWindow(null, windowTitle);
        return window != IntPtr.Zero && PostMessage(window, WmAppRestore, IntPtr.Zero, IntPtr.Zero);
    }
}
