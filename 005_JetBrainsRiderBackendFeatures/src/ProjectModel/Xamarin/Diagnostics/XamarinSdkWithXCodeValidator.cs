/*
 * Warns on macOS when the installed Xcode is older than the version a Xamarin Apple SDK
 * recommends. For each non-.NET Core project part targeting Xamarin Apple platforms, it reads
 * Versions.plist under the _XamarinSdkRoot property and collects the RecommendedXcodeVersion.
 * These are compared against the custom Xcode installation from settings, or the system one when
 * none is set. One diagnostic is produced per target framework whose recommendation is newer.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.HabitatDetector;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Discovering;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Diagnostics
{
  [ShellComponent]
  public class XamarinSdkWithXCodeValidator : IMsBuildProjectLoadDiagnosticProvider
  {
    private readonly XamarinSettingsProvider myXamarinSettingsProvider;

    public XamarinSdkWithXCodeValidator(XamarinSettingsProvider xamarinSettingsProvider) => myXamarinSettingsProvider = xamarinSettingsProvider;

    public ICollection<ProjectLoadDiagnostic> CollectDiagnostic(IProjectMark projectMark, MsBuildProject msBuildProject)
    {
      // Xcode exists only on macOS, and .NET Core projects are left out too, so both cases return
      // no diagnostics at once.
      if (PlatformUtil.RuntimePlatform != JetPlatform.MacOsX)
        return EmptyList<ProjectLoadDiagnostic>.Instance;
      if (msBuildProject.IsDotNetCoreProject()) return EmptyList<ProjectLoadDiagnostic>.Instance;

      var recommendedXcodeVersions = new List<Pair<TargetFrameworkId, Version>>();
      foreach (var projectPart in msBuildProject.Parts)
      {
        if (!projectPart.TargetFramework.IsXamarinMacios) continue;
        // Parts without this property are skipped silently.
        var rootSdkRoot = projectPart.GetPropertyValueOrNull("_XamarinSdkRoot", checkValidUtf8: false);
        if (rootSdkRoot.IsNullOrEmpty()) continue;
        var versionFile = VirtualFileSystemPath.TryParse(rootSdkRoot, projectMark.Location.InteractionContext)
          .Combine("Versions.plist");
        // A relative or missing plist is skipped rather than treated as an error.
        if (!versionFile.IsAbsolute || !versionFile.ExistsFile) continue;

        try
        {
          var root = PFileDocument.ReadFile(versionFile);
          var recommendedXcodeVersion = root.GetString("RecommendedXcodeVersion");
          if (recommendedXcodeVersion.IsNotEmpty() &&
              Version.TryParse(recommendedXcodeVersion, out var version))
          {
            recommendedXcodeVersions.Add(Pair.Of(projectPart.TargetFramework, version));
          }
        }
        catch (Exception e)
        {
          Console.WriteLine(e);
          throw;
        }
      }

      // Discovery of the Xcode installation runs only when at least one recommendation was found.
      if (recommendedXcodeVersions.IsEmpty())
        return EmptyList<ProjectLoadDiagnostic>.Instance;
      var xcodeInstallation = myXamarinSettingsProvider.GetCustomXCodeInstallation() ?? XCodeDiscoverUtil.DiscoverSystemXcode();
      // An invalid installation or an unknown version gives no basis to compare, so nothing is
      // reported.
      if (!xcodeInstallation.IsValid || xcodeInstallation.Version == null)
        return EmptyList<ProjectLoadDiagnostic>.Instance;

      var diagnostics = new List<ProjectLoadDiagnostic>();
      foreach (var (frameworkId, recommendedVersion) in recommendedXcodeVersions)
      {
        // Version comparison is per component: a recommendation of 14.3 against installed 14.2.1
        // reports, while 14.2 against 14.2.1 does not.
        if (recommendedVersion > xcodeInstallation.Version)
          diagnostics.Add(new Diagnostic(projectMark, frameworkId, recommendedVersion, xcodeInstallation));
      }

      return diagnostics;
    }

    /// <summary>
    /// Shows the framework, the required version and the installed Xcode's path and version, plus
    /// the shared Xcode actions.
    /// </summary>
    public sealed class Diagnostic : ProjectEnvironmentLoadDiagnostic
    {
      public Diagnostic([NotNull] IProjectMark projectMark, [NotNull] TargetFrameworkId targetFrameworkId, [NotNull] Version requiredXcodeVersion,
        [NotNull] XCodeInstallation xcodeInstallation)
        : base(projectMark,
          Strings.XamarinSDKRequiresXcode_OrLater_Caption.Format(requiredXcodeVersion),
          Strings.TheRequiredXcodeVersionForInstalled_Text.Format(LocalizedStringExtensions.NON_LOCALIZABLE(TargetFrameworkIdEx.GetUIPresentation(targetFrameworkId)),
            requiredXcodeVersion, xcodeInstallation.DeveloperPath, xcodeInstallation.Version))
      {
        // Severity is Error only in an unstable environment and a Warning otherwise.
        AttentionKind = RiderUnstableEnvironment.IsUnstableEnvironment ? DiagnosticAttentionKind.Error : DiagnosticAttentionKind.Warning;
        XCodeValidator.AppendXCodeActions(this);
      }
    }
  }
}
