/*
 * A shell component that sets which solution builder options are shown, by fixing each flag in the
 * base page context. It hides several build-parameter and presentation options, shows the
 * full-path, no-smartness and parameter-passing options, and always enables the presentation
 * options.
 */
using JetBrains.Application;
using JetBrains.HabitatDetector;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.ToolsetAndBuild
{
  [ShellComponent]
  public class RiderSolutionBuilderGeneralOptionsPageContext : JetBrains.MelbeTra.Features.SolBuilderDuo.Options.SolutionBuilderGeneralOptionsPageContext
  {
    public RiderSolutionBuilderGeneralOptionsPageContext() : base(null)
    {
    }

    public override bool BuildParametersOnlyForIncrementalBuild => false;
    public override bool ShowBuildParametersPaintOutput => false;
    public override bool ShowBuildTreeIfEventsPresentOption => false;
    public override bool ShowFullPathsInConsole => true;
    public override bool ShowNewPresentationOptions => false;
    public override bool ShowBuildBuildResultsViewOptions => false;

    public override bool ShowBuildWithoutSmartness => true;
    public override bool ShowPassVisualStudioParameters => true;
    public override bool AlwaysEnablePresentationOptions => true;

    /// <summary>
    /// The progress option is shown on Windows and macOS only.
    /// </summary>
    public override bool ShowBuildProgressInTaskBarOptions => PlatformUtil.RuntimePlatform == JetPlatform.Windows ||
                                                              PlatformUtil.RuntimePlatform == JetPlatform.MacOsX;

    public override string ShowBuildProgressInTaskBarOptionsTitle
    {
      get
      {
        // Because the option is shown only on Windows and macOS, this branch in practice serves
        // macOS, where the title refers to the Dock rather than the taskbar.
        if (!PlatformUtil.IsRunningUnderWindows)
          return Strings.DockShowBuildProgressInMacOSDock_Text;
        return base.ShowBuildProgressInTaskBarOptionsTitle;
      }
    }
  }
}
