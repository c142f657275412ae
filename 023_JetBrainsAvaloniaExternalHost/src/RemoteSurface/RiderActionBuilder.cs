using Avalonia;
using JetBrains.UI.Avalonia.Ide.Application.Rider;

namespace JetBrains.AvaloniaExternal.Host.RemoteSurface;

/// <summary>
/// Builds the remote action that runs an action of the IDE by its id.
/// </summary>
public class RiderActionBuilder
{
  private readonly string myActionId;

  private RiderActionBuilder(string actionId)
  {
    myActionId = actionId;
  }

  public static RiderActionBuilder CreateForAction(string actionId) => new RiderActionBuilder(actionId);

  /// <summary>
  /// The action runs at the given point of the window, or without one at the IDE's default place.
  /// </summary>
  public RemoteAction Build(Point? point = null) => new RemoteAction(myActionId, point);
}
