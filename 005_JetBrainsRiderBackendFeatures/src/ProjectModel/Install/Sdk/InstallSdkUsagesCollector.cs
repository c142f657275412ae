/*
 * Records usage-statistics events for automatic .NET SDK installation: one event when auto-install
 * starts and one, carrying an enum reason, when it is skipped. The constructor creates the event
 * group and registers both events on it, and the two Log methods only fire those stored events.
 * GetGroup hands the same group to the statistics framework.
 */
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Install.Sdk
{
	[CounterUsagesCollector(Instantiation.ShellComponent)]
  public class InstallSdkUsagesCollector : CounterUsagesCollector
	{
    private readonly EventLogGroup myGroup;
    private readonly EventId1<SkipInstallationReason> mySkipAutoInstallEvent;
    private readonly EventId myStartAutoInstallEvent;

    public override EventLogGroup GetGroup()
    {      
      return myGroup;
    }

    public InstallSdkUsagesCollector(FeatureUsageLogger featureUsageLogger)
    {
      // The group has to exist before the events below can be registered on it, so this assignment
      // comes first.
      myGroup = new EventLogGroup("dotnet.sdk.install", "Auto install .NET SDK", 1, featureUsageLogger);

      mySkipAutoInstallEvent = myGroup.RegisterEvent("auto_skipped", "skip auto intallation of .NET SDK",
        EventFields.Enum<SkipInstallationReason>("reason", "reason"));
      myStartAutoInstallEvent = myGroup.RegisterEvent("auto_started", "start auto intallation of .NET SDK");
    }

    public void LogSkipAutoInstall(SkipInstallationReason reason)
    {
      mySkipAutoInstallEvent.Log(reason);
    }

    public void LogStartAutoInstall()
    {
      myStartAutoInstallEvent.Log();
    }
    
    /// <summary>
    /// Each skip event records one of these members as its "reason" field, so renaming a member
    /// changes what gets recorded.
    /// </summary>
    public enum SkipInstallationReason
    {
      CantRetrieveBuildToolSettings, CliExePathSetToNotHomeDirectory, AutoDownloadSettingsTurnedOff, AlreadyHaveSuitableSdkForThisGlobalJson, NoProjectsInSolution, BuildToolAutoDetectorDetectedNotCoreBuildTool, CouldNotRetrieveMaxTargetFrameworkFromProjectsSomeSdkAlreadyExists, MaxTargetFrameworkFromProjectsLowerThanExistingSdkVersion
    }
  }
}
