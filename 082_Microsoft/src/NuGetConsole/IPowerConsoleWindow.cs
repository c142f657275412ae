/*
 * Console window contract whose one action is to show the window.
 */
namespace NuGetConsole
{
    public interface IPowerConsoleWindow
    {
        void Show();
    }
}
