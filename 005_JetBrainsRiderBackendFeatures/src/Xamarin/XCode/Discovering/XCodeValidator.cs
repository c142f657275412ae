/*
 * Reports an error diagnostic when the Xcode installation in use is invalid, and only on macOS.
 * The constructor queues a solution-load task. If the solution has any Xamarin Mac or iOS project,
 * that task watches the custom Xcode path setting. For each value it checks the system Xcode when
 * the path is blank, or otherwise the installation found in the given folder. AppendXCodeActions
 * is public and static, so other diagnostics can reuse the same settings and download actions.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Collections.Viewable;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Discovering
{
  [SolutionComponent]
  public class XCodeValidator
  {
    /// <summary>
    /// This shared hint is appended to every diagnostic built below.
    /// </summary>
    public static readonly string XCodeSelectMessage = Resources.Strings.UseXcodeSelectUtilityToChangeDefault_Text;
    
    public XCodeValidator(Lifetime lifetime, IDiagnosticCollector diagnosticCollector, ISolution solution,
      ISolutionLoadTasksScheduler scheduler, XamarinSettingsHostModel model)
    {
      // On any other operating system, nothing is scheduled and the component stays idle.
      if (PlatformUtil.RuntimePlatform != JetPlatform.MacOsX)
        return;

      scheduler.EnqueueTask(new SolutionLoadTask("XCode Validation", SolutionLoadTaskKinds.Done, 
        () =>
        {
          // The project check runs once, when the task runs, so projects added later do not start
          // the watch.
          var xamarinMaciosProjects = solution.GetAllProjects().Any(x => x.IsXamarinMacios());
          if (!xamarinMaciosProjects) 
            return; //no macios projects found

          // Each diagnostic is collected under the lifetime of the current path value, so it is
          // dropped when that value is replaced.
          model.XcodeCustomPath.View(lifetime, (xcodePathLifetime, xcodePath) =>
          {
            var diagnostic = GetDiagnostic(xcodePath);
            if (diagnostic != null)
              diagnosticCollector.Collect(xcodePathLifetime, new List<IDiagnostic> { diagnostic });
          });
        }));
    }
    
    [CanBeNull]
    private XCodeDiagnostic GetDiagnostic([CanBeNull] string xcodePath)
    {
      // A null or whitespace path means the system Xcode, and its diagnostic gets null so that the
      // "not found in the system" text is used.
      if (StringUtil.IsNullOrWhitespace(xcodePath))
      {
        var systemInstallation = XCodeDiscoverUtil.DiscoverSystemXcode();
        if (!systemInstallation.IsValid)
          return new XCodeDiagnostic(null);
      }
      else
      {
        var installation = XCodeDiscoverUtil.DiscoverInFolder(FileSystemPath.TryParse(xcodePath));
        if (!installation.IsValid)
          return new XCodeDiagnostic(xcodePath);
      }

      // Null means the chosen installation is valid and nothing is reported.
      return null;
    }
    
    public sealed class XCodeDiagnostic : Diagnostic
    {
      public XCodeDiagnostic([CanBeNull] string xcodePath)
      {
        Title = Resources.Strings.InvalidXcodeInstallation_Text;
        Subsystem = Resources.Strings.Environment_Text;
        AttentionKind = DiagnosticAttentionKind.Error;
        // The message is chosen by whether a path was given: a blank path gets the system text,
        // and any other path is quoted in the invalid-path text.
        PresentableText = StringUtil.IsNullOrWhitespace(xcodePath)
          ? Resources.Strings.CanNotFindXcodeInTheSystem_Text
          : Resources.Strings.SpecifiedXcodePath_PointsToInvalidXcode_Text.Format(xcodePath.NON_LOCALIZABLE());
        AppendLine(XCodeSelectMessage);
        AppendXCodeActions(this);
      }
    }

    /// <summary>
    /// This adds two actions: one opens the Apple settings page to change the Xcode path, and one
    /// is a web link for downloading Xcode.
    /// </summary>
    public static void AppendXCodeActions([NotNull] JetBrains.ProjectModel.Features.Diagnostics.Diagnostic diagnostic)
    {
      diagnostic.AddAction(new RdProblemsViewOpenSettingsAction(WellKnownSettingPages.Apple, 
        Resources.Strings.ChangePathToXcodeInRiderSettings_Text, null));
      diagnostic.AddAction(new RdProblemsViewWebLink("https://developer.apple.com/xcode/", 
        Resources.Strings.DownloadXcode_Text));
    }
  }
}
