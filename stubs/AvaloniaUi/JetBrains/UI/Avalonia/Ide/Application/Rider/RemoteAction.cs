// Stand-in for the vendor platform's RemoteAction: where the actions of an off-screen application
// go, the IDE's and the backend's action models, once the application has bound them.
using JetBrains.Rider.Model;

namespace JetBrains.UI.Avalonia.Ide.Application.Rider
{
  public static class RemoteAction
  {
    public static ExternalActionRiderModel RiderModel { get; private set; }
    public static ExternalActionBackendModel BackendModel { get; private set; }

    public static void Initialize(ExternalActionRiderModel riderModel, ExternalActionBackendModel backendModel)
    {
      RiderModel = riderModel;
      BackendModel = backendModel;
    }
  }
}
