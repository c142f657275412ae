/*
 * Rider's settings for the solution builder's general options page, which fix which options it
 * shows. Most properties return constants. The task bar progress option and its title depend on
 * the platform the code runs on.
 */
using JetBrains.Application;
using JetBrains.HabitatDetector;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Options;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.ToolsetAndBuild
{
  [ShellComponent]
  public class RiderSolutionBuilderGeneralOptionsPageContext : SolutionBuilderGeneralOptionsPageContext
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

    public override bool ShowBuildProgressInTaskBarOptions
    {
      get
      {
        // True only on macOS and Windows, so on any other platform the progress option is hidden.
        return PlatformUtil.RuntimePlatform == JetPlatform.MacOsX || PlatformUtil.RuntimePlatform == JetPlatform.Windows;
      }
    }

    public override string ShowBuildProgressInTaskBarOptionsTitle
    {
      get
      {
        // Every non-Windows platform gets the dock title. Because of the check above, macOS is the
        // only such platform that actually shows the option.
        if (!PlatformUtil.IsRunningUnderWindows)
          return Strings.DockShowBuildProgressInMacOSDock_Text;
        else
          return base.ShowBuildProgressInTaskBarOptionsTitle;
      }
    }
  }
}
