// Stand-in for the memory profiler's standalone application: the protocol models it is driven
// through in the IDE, and the host that started it, kept for its components while their lifetime
// lasts.
using JetBrains.AvaloniaExternal.Host;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Dialog;
using JetBrains.Rider.Model.Notifications;

namespace JetBrains.DotMemory.Rider.GUI
{
  public static class DotMemoryProtocolModel
  {
    public static DotMemoryBackendModel BackendModel { get; private set; }
    public static DotMemoryRiderModel RiderModel { get; private set; }
    public static DialogModel DialogModel { get; private set; }
    public static NotificationsModel NotificationsModel { get; private set; }
    public static HostProcess HostProcess { get; private set; }

    public static void InitializeBackend(DotMemoryBackendModel backendModel, Lifetime lifetime)
    {
      BackendModel = backendModel;
      lifetime.OnTermination(() => BackendModel = null);
    }

    public static void InitializeRider(DotMemoryRiderModel riderModel, DialogModel dialogModel, NotificationsModel notificationsModel,
      HostProcess hostProcess, Lifetime lifetime)
    {
      RiderModel = riderModel;
      DialogModel = dialogModel;
      NotificationsModel = notificationsModel;
      HostProcess = hostProcess;
      lifetime.OnTermination(() =>
      {
        RiderModel = null;
        DialogModel = null;
        NotificationsModel = null;
      });
    }
  }
}
