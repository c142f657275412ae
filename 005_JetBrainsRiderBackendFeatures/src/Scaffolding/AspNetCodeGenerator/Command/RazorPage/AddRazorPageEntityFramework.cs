/*
 * Razor page command using an Entity Framework model and data context with a caller-chosen
 * template. Template, model, context, partial view, script and layout choices become overridden
 * properties. SQLite depends on platform and framework major version.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.View;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage
{
  public class AddRazorPageEntityFramework : GenerateRazorPageBase
  {
    public AddRazorPageEntityFramework(IProject project, string name, IProjectFolder location,
      RazorPageTemplate template, string modelClass, string dataContextClass,
      bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage, int bootstrapVersion) : base(project, name, location, bootstrapVersion)
    {
      // The template enum's string form is passed as the second positional argument after the
      // name.
      Template = template.ToString();
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
      PartialView = createAsPartialView;
      ReferenceScriptLibraries = referenceScriptLibraries;
      // Only a requested, non-empty layout page is passed. Otherwise --useDefaultLayout is emitted
      // instead, so the two flags never appear together.
      var useDefaultLayout = !useLayoutPage || layoutPage.IsNullOrEmpty();
      UseDefaultLayout = useDefaultLayout;
      if (!useDefaultLayout)
        Layout = layoutPage;
    }

    public override string Template { get; }
    public override string ModelClass { get; }
    public override string DataContextClass { get; }
    public override bool PartialView { get; }
    public override bool ReferenceScriptLibraries { get; }
    public override bool UseDefaultLayout { get; }
    public override string Layout { get; }
    public override bool UseSqlite => !PlatformUtil.IsRunningUnderWindows && Project.GetCurrentTargetFrameworkId().Version.Major > 2;
  }
}
