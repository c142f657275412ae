using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.RdFramework;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.NuGet.Protocol;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rider.Backend.Features.ProblemsView;
using JetBrains.Rider.Backend.Features.SafeCode.Settings;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework.Common.Extensions;
using JetBrains.Rider.Model;
using JetBrains.Util;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Packaging.Licenses;

namespace JetBrains.Rider.Backend.Features.NuGet.Security.Licenses
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class RiderPackageLicensesProblemsViewReporter : IStartupActivity
  {
    // The default license URL template follows the following specification: https://spdx.org/licenses/{licenseId}.html
    public const string LicenseLinkTemplate = "https://spdx.org/licenses/{0}.html";

    /// <summary>
    /// This is the quiet period for the settings grouping event; because the event prolongs after
    /// each FireIncoming, a burst of setting edits should collapse into one full recompute.
    /// </summary>
    private static readonly TimeSpan ourSettingsUpdateTimeout = TimeSpan.FromMilliseconds(300d);

    private readonly ILogger myLogger;
    private readonly NuGetInstalledPackageTracker myInstalledPackageTracker;
    private readonly NuGetLocalLegalInfoProvider myLegalInfoProvider;
    private readonly DiagnosticController<IProject> myDiagnosticController;
    private IReadOnlyDictionary<string, SpdxLicenseStatus> myLicenseStatusDictionary = new Dictionary<string, SpdxLicenseStatus>(StringComparer.Ordinal);

    public RiderPackageLicensesProblemsViewReporter([NotNull] Lifetime lifetime,
                                                    [NotNull] ILogger logger,
                                                    [NotNull] IShellLocks locks,
                                                    [NotNull] ISolution solution,
                                                    [NotNull] ProblemsViewDiagnosticsCollector diagnosticsCollector,
                                                    [NotNull] NuGetInstalledPackageTracker installedPackageTracker,
                                                    [NotNull] NuGetLocalLegalInfoProvider legalInfoProvider,
                                                    [NotNull] NuGetNupkgStorage nupkgStorage,
                                                    [NotNull] ISettingsStore settingsStore,
                                                    [NotNull] ISolutionLoadTasksScheduler solutionLoadTasksScheduler)
    {
      myLogger = logger;
      myInstalledPackageTracker = installedPackageTracker;
      myLegalInfoProvider = legalInfoProvider;
      // The controller is bound to the component lifetime and receives one diagnostic list per
      // project.
      myDiagnosticController = new DiagnosticController<IProject>(lifetime, diagnosticsCollector);

      // A tracker change recomputes only the projects it reports as affected, not the whole
      // solution.
      installedPackageTracker.Changed.Advise(lifetime, change => UpdateProjects(change.AffectedProjects));

      nupkgStorage.NupkgAdded.Advise(lifetime, addedNupkgs =>
      {
        // One package may sit in several projects, and several added nupkgs may share a project;
        // Distinct makes each project recompute once per batch.
        var affectedProjects = addedNupkgs.Select(p => myInstalledPackageTracker.GetProjectsWithPackage(p.PackageIdentity))
          .SelectMany<IReadOnlyCollection<IProject>, IProject>(p => p).Distinct();

        UpdateProjects(affectedProjects);
      });

      var settingsGroupingEvent = new FreeThreadedGroupingEvent(lifetime, locks.Tasks, GroupingEventProlongation.ProlongAfterEachEvent,
        ourSettingsUpdateTimeout, () =>
        {
          // A settings change that arrives before solution loading is done is dropped here, and
          // this handler schedules no retry.
          if (!solutionLoadTasksScheduler.IsOccurred(SolutionLoadTaskKinds.Done))
            return Task.CompletedTask;

          List<IProject> projects;
          // The project list is copied under a read lock, and the lock is released before the
          // slower per-project recompute.
          using (ReadLockCookie.Create())
            projects = solution.GetAllProjects().ToList();

          UpdateProjects(projects);

          return Task.CompletedTask;
        });

      settingsStore.BindToContextLive(lifetime, ContextRange.Smart(solution.ToDataContext2()))
        .GetIndexedProperty(lifetime, (RiderSafeCodeSettings s) => s.SpdxLicenseStatusList)
        .Change.Advise(lifetime, args =>
        {
          // A new value rebuilds the map and requests a debounced recompute of all projects; when
          // only an old value is present, the map is restored from it without a recompute.
          if (args.HasNew)
          {
            myLicenseStatusDictionary = new Dictionary<string, SpdxLicenseStatus>(args.New, StringComparer.Ordinal);
            settingsGroupingEvent.FireIncoming();
          }
          else if (args.HasOld)
          {
            myLicenseStatusDictionary = new Dictionary<string, SpdxLicenseStatus>(args.Old, StringComparer.Ordinal);
          }
        });
    }

    /// <summary>
    /// Each project is recomputed from scratch, and its full list is registered every time,
    /// including an empty list when nothing is flagged.
    /// </summary>
    private void UpdateProjects(IEnumerable<IProject> projects)
    {
      foreach (var project in projects)
      {
        myLogger.Verbose($"Updating license diagnostics for project: {project.Name}");

        var newDiagnostics = CreateDiagnostics(myInstalledPackageTracker.GetPackages(project));
        myLogger.Verbose($"Reporting {newDiagnostics.Count} license diagnostic(s) for project: {project.Name}");
        myDiagnosticController.Register(project, newDiagnostics);
      }
    }

    /// <summary>
    /// Packages that yield no diagnostic (null) are skipped, so the list holds at most one entry
    /// per package.
    /// </summary>
    private List<RiderSafeCodeNuGetLicenseDiagnostic> CreateDiagnostics(IEnumerable<PackageIdentity> installedPackages)
    {
      var diagnostics = new List<RiderSafeCodeNuGetLicenseDiagnostic>();

      foreach (var packageIdentity in installedPackages)
      {
        var diagnostic = TryCreateDiagnostic(packageIdentity);
        if (diagnostic != null)
          diagnostics.Add(diagnostic);
      }

      return diagnostics;
    }

    [CanBeNull]
    private RiderSafeCodeNuGetLicenseDiagnostic TryCreateDiagnostic(PackageIdentity packageIdentity)
    {
      var legalInfo = myLegalInfoProvider.TryGetLegalInfo(packageIdentity);
      myLogger.Trace($"Creating diagnostics for package '{packageIdentity}' based on: {legalInfo}");

      // Missing legal info yields no diagnostic at all, which differs from reporting the package
      // as unlicensed.
      if (legalInfo == null)
        return null;

      if (legalInfo.LicenseMetadata != null)
      {
        if (legalInfo.LicenseMetadata.Type == LicenseType.Expression)
        {
          return CreateDiagnosticFromLicenseExpression(packageIdentity, legalInfo.LicenseMetadata.LicenseExpression);
        }

        if (legalInfo.LicenseMetadata.Type == LicenseType.File)
        {
          // The license path is relative to the package, so the local package path is passed along
          // with it.
          return CreateDiagnosticFromLicenseFile(packageIdentity, legalInfo.LicenseMetadata.License, legalInfo.PackagePath.FileAccessPath);
        }

        if (legalInfo.LicenseMetadata?.LicenseUrl != null)
        {
          return CreateDiagnosticFromLicenseUrl(packageIdentity, legalInfo.LicenseMetadata.LicenseUrl);
        }
      }

      // Metadata of some other type with no URL also falls through to here.
      if (legalInfo.LicenseUrl == null)
        return CreateUnlicensedDiagnostic(packageIdentity);

      return CreateDiagnosticFromLicenseUrl(packageIdentity, legalInfo.LicenseUrl);
    }

    [NotNull]
    private static RiderSafeCodeNuGetLicenseDiagnostic CreateUnlicensedDiagnostic(PackageIdentity packageIdentity)
    {
      return new RiderSafeCodeNuGetUnlicensedDiagnostic(packageIdentity.Id, packageIdentity.Version.ToString());
    }

    [NotNull]
    private static RiderSafeCodeNuGetLicenseDiagnostic CreateDiagnosticFromLicenseUrl(PackageIdentity packageIdentity, Uri licenseUrl)
    {
      return new RiderSafeCodeNuGetLicenseUrlDiagnostic(packageIdentity.Id, packageIdentity.Version.ToString(), licenseUrl);
    }

    [NotNull]
    private static RiderSafeCodeNuGetLicenseDiagnostic CreateDiagnosticFromLicenseFile(PackageIdentity packageIdentity, string licensePath, [NotNull] string localPackagePath)
    {
      return new RiderSafeCodeNuGetLicenseFileDiagnostic(packageIdentity.Id, packageIdentity.Version.ToString(), localPackagePath, licensePath);
    }

    /// <summary>
    /// Returns null only when every license in the expression is allowed and the expression has no
    /// WITH operator. For example, with only MIT allowed, "MIT" yields null, while "MIT AND
    /// GPL-3.0" yields one action for GPL-3.0 at Error.
    /// </summary>
    [CanBeNull]
    [SuppressMessage("MelbeTra", "SimplifyPatternMatching")]
    [SuppressMessage("MelbeTra", "ConditionIsAlwaysTrueOrFalse")]
    private RiderSafeCodeNuGetLicenseDiagnostic CreateDiagnosticFromLicenseExpression(PackageIdentity packageIdentity, NuGetLicenseExpression licenseExpression)
    {
      // A null expression, or one NuGet reports as unlicensed, gets the same Warning diagnostic as
      // a package with no license at all.
      if (licenseExpression == null || licenseExpression.IsUnlicensed())
        return CreateUnlicensedDiagnostic(packageIdentity);

      var riderDiagnosticActions = new List<IDiagnosticAction>();
      // The severity starts at None and is only raised while the tree is walked.
      var maxSeverity = DiagnosticAttentionKind.None;

      CollectionExpressionActions(riderDiagnosticActions, licenseExpression, ref maxSeverity);

      // An empty action list means nothing was flagged, so the method returns no diagnostic.
      if (!riderDiagnosticActions.IsEmpty())
      {
        return new RiderSafeCodeNuGetLicenseExpressionDiagnostic(packageIdentity.Id, packageIdentity.Version.ToString(), licenseExpression.ToString())
        {
          AttentionKind = maxSeverity,
          Actions = riderDiagnosticActions
        };
      }

      return null;
    }

    /// <summary>
    /// Walks the expression tree recursively, appends one action per disallowed license and one per
    /// WITH operator, and raises maxSeverity through the ref parameter.
    /// </summary>
    private void CollectionExpressionActions(List<IDiagnosticAction> actionList, NuGetLicenseExpression expression, ref DiagnosticAttentionKind maxSeverity)
    {
      // A license counts as allowed only if its identifier is present and marked Allowed; any
      // other status, or a missing key, counts as disallowed.
      bool IsLicenseAllowed(NuGetLicense license) =>
        myLicenseStatusDictionary.TryGetValue(license.Identifier, out var status) && status == SpdxLicenseStatus.Allowed;

      switch (expression.Type)
      {
        case LicenseExpressionType.License:
          var licenseOperator = (NuGetLicense) expression;
          if (!IsLicenseAllowed(licenseOperator))
          {
            var licenseLink = string.Format(CultureInfo.InvariantCulture, LicenseLinkTemplate, licenseOperator.Identifier);
            actionList.Add(new RiderDiagnosticAction(new RdProblemsViewSPDXLicense(licenseLink, licenseOperator.Identifier)));
            // Error is assigned outright, whatever value was recorded before.
            maxSeverity = DiagnosticAttentionKind.Error;
          }

          break;

        case LicenseExpressionType.Operator:
          // An Operator that is neither a LogicalOperator nor a WithOperator adds no action.
          switch (expression)
          {
            // if it's a LicenseOperator (A+B or A AND B) we need to check each license left and right of
            // the operator individually
            case LogicalOperator logicalOperator:
              // Left is visited before right, so the actions follow the order of the expression
              // text.
              CollectionExpressionActions(actionList, logicalOperator.Left, ref maxSeverity);
              CollectionExpressionActions(actionList, logicalOperator.Right, ref maxSeverity);
              break;

            // if it's a WithOperator we check the license and the exception individually
            case WithOperator withOperator:
              var withLicenseLink = string.Format(CultureInfo.InvariantCulture, LicenseLinkTemplate, withOperator.License.Identifier);
              var exceptionLink = string.Format(CultureInfo.InvariantCulture, LicenseLinkTemplate, withOperator.Exception.Identifier);

              // Only the license decides the severity, and the exception identifier is not checked
              // against settings. An action is added even when the license is allowed, with the
              // allowed flag passed into the model.
              var licenseAllowed = IsLicenseAllowed(withOperator.License);
              actionList.Add(new RiderDiagnosticAction(new RdProblemsViewSPDXLicenseWithException(withOperator.Exception.Identifier,
                exceptionLink, licenseAllowed, withLicenseLink, withOperator.License.Identifier)));
              if (!licenseAllowed)
                maxSeverity = DiagnosticAttentionKind.Error;
              else if (maxSeverity < DiagnosticAttentionKind.Warning)
                maxSeverity = DiagnosticAttentionKind.Warning;

              break;
          }

          break;

        default:
          // An unknown expression type throws, which aborts the current UpdateProjects pass.
          throw new ArgumentOutOfRangeException();
      }
    }
  }
}
