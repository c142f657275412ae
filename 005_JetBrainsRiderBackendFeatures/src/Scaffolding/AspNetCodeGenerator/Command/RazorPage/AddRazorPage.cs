/*
 * Razor page command for an empty page. It always sends the Empty template and maps the page
 * model, partial view, script and layout choices onto overridden properties. It enables SQLite
 * only off Windows on framework major versions above 2.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.View;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage
{
  public class AddRazorPage : GenerateRazorPageBase
  {
    public AddRazorPage(IProject project, string name, IProjectFolder location,
      bool generatePageModel, bool createAsPartialView, bool referenceScriptLibraries,
      bool useLayoutPage, string layoutPage, int bootstrapVersion) : base(project, name, location, bootstrapVersion)
    {
      // Inverted, so generatePageModel = false emits --noPageModel.
      NoPageModel = !generatePageModel;
      PartialView = createAsPartialView;
      ReferenceScriptLibraries = referenceScriptLibraries;
      // useLayoutPage true with a non-empty layoutPage sets Layout and clears UseDefaultLayout.
      // Any other combination uses the default layout and leaves Layout null.
      var useDefaultLayout = !useLayoutPage || layoutPage.IsNullOrEmpty();
      UseDefaultLayout = useDefaultLayout;
      if (!useDefaultLayout)
        Layout = layoutPage;
    }

    /// <summary>
    /// Fixed to the Empty template regardless of caller input.
    /// </summary>
    public override string Template => RazorPageTemplate.Empty.ToString();
    public override bool NoPageModel { get; }
    public override bool PartialView { get; }
    public override bool ReferenceScriptLibraries { get; }
    public override bool UseDefaultLayout { get; }
    public override string Layout { get; }
    public override bool UseSqlite => !PlatformUtil.IsRunningUnderWindows && Project.GetCurrentTargetFrameworkId().Version.Major > 2;
  }
}
