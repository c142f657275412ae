/*
 * Publishes the storage location's directory as the protocol's MonitoringDatabasePath once, at
 * construction; later changes to the directory are not propagated.
 */
using DPA.Core.Storage;
using JetBrains.Annotations;
using JetBrains.DPA.Ide.Rider.Utils;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Ide.Rider.Monitoring
{
  [UsedImplicitly]
  public class FrontendMonitoringStorageLocation
  {
    public FrontendMonitoringStorageLocation([NotNull] IStorageLocation storageLocation, DpaProtocolSolution solution,
      Lifetime lifetime)
    {
      solution.MonitoringDatabasePath.Value = storageLocation.Directory;
    }
  }
}
