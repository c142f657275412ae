// Stand-in for the vendor platform's RemoteAction: an action of the IDE that an off-screen
// application runs (by the action's id, at a point of its window or at the IDE's default place),
// and where such actions go, the IDE's and the backend's action models, once the application has
// bound them. The IDE's action system is not here: an invoked action is told to the listeners of
// Invoked.
using Avalonia;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model;

namespace JetBrains.UI.Avalonia.Ide.Application.Rider
{
  public class RemoteAction
  {
    private static readonly Signal<RemoteAction> ourInvoked = new Signal<RemoteAction>();

    public RemoteAction(string actionId, Point? point)
    {
      ActionId = actionId;
      Point = point;
    }

    public string ActionId { get; }
    public Point? Point { get; }

    public static ExternalActionRiderModel RiderModel { get; private set; }
    public static ExternalActionBackendModel BackendModel { get; private set; }
    public static ISource<RemoteAction> Invoked => ourInvoked;

    public static void Initialize(ExternalActionRiderModel riderModel, ExternalActionBackendModel backendModel)
    {
      RiderModel = riderModel;
      BackendModel = backendModel;
    }

    public void Invoke() => ourInvoked.Fire(this);
  }
}
