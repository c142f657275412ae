/*
 * Contracts for a Unity coverage service: the controller exposes connection state, starts the
 * service, awaits connection to a Unity process id and forwards results to a handler registered
 * for a lifetime, which receives snapshot index files, log files and alerts.
 */
using System.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Profile;
using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.Controllers
{
  internal interface IRiderUnityCoverageController
  {
    IProperty<bool> IsConnected { get; }

    void AdviseOnCoverageResults(Lifetime lifetime, IRiderUnityCoverageResultsHandler coverageResultsHandler);
    void StartUnityCoverageService(string unityPath, string args);
    Task<bool> EnsureUnityCoverageServiceIsConnected(Lifetime lifetime, int unityPid);
  }

  internal interface IRiderUnityCoverageResultsHandler
  {
    void OnSnapshotDone(FileSystemPath indexFile);
    void OnLogDone(FileSystemPath logFile);
    void OnAlert(string message, AlertSeverity severity);
  }
}
