// Stand-in for the vendor platform's WindowToProtocolBinder, the renderer that draws an off-screen
// application's windows into the IDE's: not rebuilt here. It keeps what it was started with, for
// as long as its lifetime lives.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.AvaloniaExternal.Host;
using JetBrains.Rider.Model;

namespace JetBrains.UI.Avalonia.Ide.Application.Rider
{
  public static class WindowToProtocolBinder
  {
    public static string AppName { get; private set; }
    public static JetBrains.AvaloniaExternal.Host.WindowManagementModel Model { get; private set; }

    public static void Initialize(string appName, IProtocol protocol, JetBrains.AvaloniaExternal.Host.WindowManagementModel model, IScheduler scheduler, Lifetime lifetime)
    {
      AppName = appName;
      Model = model;
      lifetime.OnTermination(() => Model = null);
    }
  }
}
