/*
 * Raises one Problems View notification when vulnerable NuGet packages that the solution
 * references are reported. The tracker's vulnerable-package collection is viewed for the
 * component's lifetime. Each entry that some project references fires a grouping event, which
 * coalesces bursts and calls Notify after a five-second window. Notify computes the highest
 * severity across all tracked vulnerable packages and queues the notification under the shell
 * locks, mapped onto the Problems View severity scale.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.MelbeTra.Feature.Services.PackageChecker;
using JetBrains.Rider.Backend.Features.ProblemsView;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.NuGet.Vulnerabilities
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class RiderPackageCheckerNotifications
  {
    [NotNull] private readonly IVulnerablePackagesTracker myVulnerablePackages;
    private readonly Lifetime myComponentLifetime;
    private readonly ShellLocks myLocks;
    private readonly ProblemsViewHost myProblemsViewHost;

    /// <summary>
    /// Collapses many incoming vulnerable entries into a single Notify call per five-second window.
    /// With prolongation set to None, further fires do not push the deadline back.
    /// </summary>
    private readonly FreeThreadedGroupingEvent myGroupingEvent;
    private readonly NuGetPackageReferenceTracker myPackageReferenceTracker;

    public RiderPackageCheckerNotifications(Lifetime componentLifetime,
      [NotNull] IVulnerablePackagesTracker vulnerablePackages, ShellLocks locks, ProblemsViewHost problemsViewHost,
      NuGetPackageReferenceTracker packageReferenceTracker)
    {
      myComponentLifetime = componentLifetime;
      myVulnerablePackages = vulnerablePackages;
      myLocks = locks;
      myProblemsViewHost = problemsViewHost;
      myPackageReferenceTracker = packageReferenceTracker;

      myGroupingEvent = new FreeThreadedGroupingEvent(componentLifetime, locks.Tasks,
        GroupingEventProlongation.None, TimeSpan.FromSeconds(5), Notify);

      // The viewer receives entries already present as well as those added later, until the
      // component lifetime ends.
      vulnerablePackages.VulnerablePackages.View(componentLifetime, VulnerablePackageViewer);
    }

    protected void VulnerablePackageViewer(Lifetime lifetime,
      (global::JetBrains.ProjectModel.Assemblies.Interfaces.INugetPackageName package,
        VulnerabilityReport[] vulnerabilities) val)
    {
      // Entries for packages no project references are ignored here, so they never trigger a
      // notification by themselves, although Notify's severity still counts every tracked package.
      if (myPackageReferenceTracker.GetProjectsWithPackage((string)val.package.Id, val.package.Version).Any())
        myGroupingEvent.FireIncoming();
    }

    private Task Notify()
    {
      // The fold starts from Low, so an empty collection yields Low. Each package contributes the
      // severity of its highest CVSS score. For example, packages whose top scores map to Moderate
      // and High give High.
      var maxSeverity = myVulnerablePackages.VulnerablePackages
        .Aggregate(VulnerabilitySeverity.Low, (x, y) =>
        {
          var s = PackageCheckerNotificationUtils.ToSeverity(y.vulnerabilities.Max(v => v.CvssScore));
          return s > x ? s : x;
        });

      // The notification is sent through ExecuteOrQueue under the shell locks instead of directly
      // from the grouping event's task.
      myLocks.ExecuteOrQueue(myComponentLifetime, "ProblemsViewNotification", () =>
        myProblemsViewHost.SendNotification(
          Strings.Vulnerable_Installed_Packages_Detected,
          Strings.Solution_contains_vulnerable_packages_installed,
          RdProblemsViewToolWindowId.Nuget,
          ToRdNotificationSeverity(maxSeverity))
      );
      // The send is queued, not awaited, so the grouping event sees completion at once.
      return Task.CompletedTask;
    }

    /// <summary>
    /// High and Critical both map to critical, while Low and any unlisted value map to warn.
    /// </summary>
    private RdProblemsViewNotificationSeverity ToRdNotificationSeverity(VulnerabilitySeverity source)
    {
      switch (source)
      {
        case VulnerabilitySeverity.Critical:
          return RdProblemsViewNotificationSeverity.critical;
        case VulnerabilitySeverity.High:
          return RdProblemsViewNotificationSeverity.critical;
        case VulnerabilitySeverity.Moderate:
          return RdProblemsViewNotificationSeverity.error;
        case VulnerabilitySeverity.Low:
          return RdProblemsViewNotificationSeverity.warn;
        default:
          return RdProblemsViewNotificationSeverity.warn;
      }
    }
  }
}
