// Stand-in for the vendor platform's WindowFrame: the IDE's main window, which the previews' editors
// belong to (no window is here).
namespace JetBrains.Application.UI.WindowManagement
{
  public class WindowFrame
  {
  }
}
