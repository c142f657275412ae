/*
 * Keeps the list of monitoring session containers and tracks which one is active, keeping that
 * choice in step with the frontend model. Containers are added and removed on the main thread
 * through the shell locks. The first container added becomes active, and deleting the active one
 * moves activation to another registered container. Once the frontend's Monitoring model has a
 * value, its ActivateSession signal selects a container by mediator session id. The active
 * container's id is bound back to ActiveSessionId.
 */
using System.Collections.Generic;
using System.Linq;
using DPA.Monitoring.Services.Protocol;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Threading;

namespace DPA.Monitoring.Services;

public class MonitoringDataContainer
{
  private readonly IShellLocks myLocks;
  private readonly Lifetime      myLifetime;
  public ListEvents<IMonitoringSessionDataContainer> SessionContainers { get; } = new(nameof(SessionContainers));

  private readonly IDataController<IMonitoringSessionDataContainer> myActiveSession = DataProviders.Create<IMonitoringSessionDataContainer>(null);
  public IDataProvider<IMonitoringSessionDataContainer> ActiveSession => myActiveSession;

  public DpaRiderModel FrontendModel { get; }
  public ILicenseService LicenseService { get; }

  public MonitoringDataContainer(IShellLocks locks, DpaRiderModel frontendModel, ILicenseService licenseService, Lifetime lifetime)
  {
    myLocks = locks;
    myLifetime = lifetime;
    FrontendModel = frontendModel;
    LicenseService = licenseService;
    frontendModel.Monitoring.NextNotNullValueAsync(lifetime).ContinueWith(model =>
    {
      // An id that matches no registered container sets the active session to null.
      model.Result.ActivateSession.Advise(lifetime, s => { myActiveSession.Value = SessionContainers.FirstOrDefault(y => y.ProtocolSession.MediatorSessionId == s); });
      // A null container, or one without a protocol session, maps to a null id on the frontend.
      myActiveSession.BindToRd(lifetime, model.Result.ActiveSessionId, sdc => sdc?.ProtocolSession?.MediatorSessionId);
    });
  }

  public void RegisterSessionContainer(IMonitoringSessionDataContainer monitoringSessionDataContainer)
    => TaskEx.NoAwait(myLocks.StartMainUnguarded(myLifetime, () =>
    {
      SessionContainers.Add(monitoringSessionDataContainer);
      // Only the first container registered is activated automatically; later ones leave the
      // current choice alone.
      if (SessionContainers.Count == 1)
      {
        ActivateSession(monitoringSessionDataContainer);
      }
    }));

  public void DeleteSessionContainer(IMonitoringSessionDataContainer monitoringSessionDataContainer)
    => TaskEx.NoAwait(myLocks.StartMainUnguarded(myLifetime, () =>
    {
      if (myActiveSession.Value == monitoringSessionDataContainer)
      {
        // Falls back to the first other container, or to null when this was the last one.
        ActivateSession(SessionContainers.FirstOrDefault(x => x != monitoringSessionDataContainer));
      }

      SessionContainers.Remove(monitoringSessionDataContainer);
    }));

  public void ActivateSession(IMonitoringSessionDataContainer? monitoringSessionDataContainer) => myActiveSession.Value = monitoringSessionDataContainer;
}
