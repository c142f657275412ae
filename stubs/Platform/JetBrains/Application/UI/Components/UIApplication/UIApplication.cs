// Stand-in for the vendor platform's UIApplication: the application's user interface as the backend
// asks things of it (the IDE opens links; it is not here, so the link is logged).
using JetBrains.Util;

namespace JetBrains.Application.UI.Components.UIApplication
{
  [ShellComponent]
  public class UIApplication
  {
    private readonly ILogger myLogger;

    public UIApplication(ILogger logger) { myLogger = logger; }

    public void OpenUri(string uri) => myLogger.Info($"Open {uri}");
  }
}
