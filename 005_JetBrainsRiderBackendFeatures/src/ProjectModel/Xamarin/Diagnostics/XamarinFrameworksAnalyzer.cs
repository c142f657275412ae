/*
 * Maps target frameworks to a Xamarin SDK diagnostic and defines that diagnostic, whose actions
 * depend on the running platform. XamarinTargetsAnalyzer also reports the same diagnostic type.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.HabitatDetector;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components.TargetFrameworkValidator;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Diagnostics
{
  [ShellComponent]
  public class XamarinFrameworksAnalyzer : IAnalyzer
  {
    public ProjectLoadDiagnostic Validate(IProjectMark projectMark, TargetFrameworkId targetFramework)
    {
      // Any Xamarin Android or Apple framework passed to this analyzer yields the diagnostic;
      // every other framework returns null, meaning nothing to report.
      if (targetFramework.IsXamarinAndroid
        || targetFramework.IsXamarinMacios)
      {
        return new XamarinSdkNotFoundDiagnostic(projectMark);
      }

      return null;
    }
  }

  public sealed class XamarinSdkNotFoundDiagnostic : MissingComponentDiagnostic
  {
    public XamarinSdkNotFoundDiagnostic([NotNull] IProjectMark projectMark) : base(projectMark, Strings.XamarinSDK_Text)
    {
      // Off Linux the user is offered to install the SDK or open MSBuild settings; on Linux a line
      // says such development is unsupported and a link to the SDK repository is offered instead.
      if (PlatformUtil.RuntimePlatform != JetPlatform.Linux)
      {
        this.AddAction(RiderDiagnosticActions.InstallXamarinSdk);
        this.AddAction(RiderDiagnosticActions.OpenMsBuildSettings);
      }
      else
      {
        AppendLine(Strings.XamarinDevelopmentUnderLinuxIsNotSupported_Text);
        this.AddAction(new RdProblemsViewWebLink("https://github.com/xamarin/xamarin-android", Strings.OpenXamarinAndroidSDKRepositoryPage_Text));
      }
    }
  }
}
