// Stand-in for the vendor platform's user interface of the IDE (a host: the IDE has its own, and opens the
// links that are asked of it; it is not here, so the link is logged).
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Application.UI.Components
{
  [ShellComponent]
  public class UIApplicationImpl : IUIApplication
  {
    public void OpenUri(string uri) => Logger.GetLogger<UIApplicationImpl>().Info($"Open {uri}");
  }
}
