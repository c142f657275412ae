/*
 * Collects backend thread dumps through the frontend model when the watchdog reports a long
 * main-thread stall. Both the permission flag and the delay come from settings. While a stall
 * continues, a new dump is taken each time the stall has grown by another delay period. A response
 * from the main thread resets this.
 */
using System;
using System.Diagnostics;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class RiderPrimaryThreadWatchdogDumpCollector : RiderWatchdogListenerBase, IRiderPrimaryThreadWatchdogListener
{
  private readonly ILogger myLogger;
  private readonly RdShellModel myRdShellModel;

  private readonly IProperty<bool> myIsAllowedProperty;
  private readonly IProperty<TimeSpan> myDeltaProperty;

  /// <summary>
  /// Stall length at the last dump in the current stall; zero after the main thread responds.
  /// </summary>
  private TimeSpan myLastDelta;

  public bool IsEnabled => myIsAllowedProperty.Value;

  public RiderPrimaryThreadWatchdogDumpCollector(Lifetime lifetime,
    ILogger logger,
    RdShellModel rdShellModel,
    ISettingsStore settingsStore) : base(lifetime, settingsStore)
  {
    myLogger = logger;
    myRdShellModel = rdShellModel;
    myIsAllowedProperty = GetBindProperty<bool>(key => key.IsAutomaticThreadDumpCollectionAllowed);
    myDeltaProperty = GetMillisecondsTimeoutProperty(key => key.CollectDumpDelay);
  }

  public void PrimaryThreadDoesNotRespondWithin(TimeSpan delta)
  {
    var currentDelta = myDeltaProperty.Value;
    // Stalls shorter than the configured delay never produce a dump.
    if (currentDelta > delta)
      return;

    // Example with a 5 s delay: reports of 5.2 s dump, 9 s is skipped (3.8 s since the last dump),
    // and 10.3 s dumps again.
    if (delta - myLastDelta >= currentDelta)
    {
      CollectDump();

      myLastDelta = delta;
    }
  }

  public void PrimaryThreadResponded()
  {
    myLastDelta = TimeSpan.Zero;
  }

  private void CollectDump()
  {
    myLogger.Warn("Collecting thread dumps... (see the BackendThreadDumps directory for details)");

    try
    {
      var currentProcessId = Process.GetCurrentProcess().Id;
      myRdShellModel.CollectBackendDump
        .Start(Lifetime.Eternal, new CollectBackendDumpArgs(currentProcessId, null), SynchronousScheduler.Instance);
    }
    catch (Exception e)
    {
      myLogger.LogException(e);
    }
  }
}
