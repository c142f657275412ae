using Avalonia.Controls;
using Avalonia.Platform;
using JetBrains.UI.Avalonia.Ide.Application.Rider;

namespace JetBrains.AvaloniaExternal.Host.RemoteSurface;

/// <summary>
/// The root of a window of an off-screen application that the IDE draws: the controls under it run
/// the IDE's actions through it.
/// </summary>
public class RiderControlRoot : TopLevel
{
  public RiderControlRoot(ITopLevelImpl impl) : base(impl)
  {
  }

  public void InvokeRemoteAction(RemoteAction action)
  {
    action.Invoke();
  }
}
