/*
 * Razor page CRUD command over an Entity Framework model and data context. It passes no page name
 * and no template, so neither positional argument is emitted. Layout, partial view and script
 * choices are handled as in the other page commands.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.View;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage
{
  public class AddRazorPageEntityFrameworkCrud : GenerateRazorPageBase
  {
    /// <summary>
    /// The name is passed as null, so the base skips the positional name argument.
    /// </summary>
    public AddRazorPageEntityFrameworkCrud(IProject project, IProjectFolder location,
      string modelClass, string dataContextClass,
      bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage, int bootstrapVersion) : base(project, null, location, bootstrapVersion)
    {
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
      PartialView = createAsPartialView;
      ReferenceScriptLibraries = referenceScriptLibraries;
      // For example, useLayoutPage false makes this true even when layoutPage has text, and Layout
      // then stays null.
      var useDefaultLayout = !useLayoutPage || layoutPage.IsNullOrEmpty();
      UseDefaultLayout = useDefaultLayout;
      if (!useDefaultLayout)
        Layout = layoutPage;
    }

    public override string ModelClass { get; }
    public override string DataContextClass { get; }
    public override bool PartialView { get; }
    public override bool ReferenceScriptLibraries { get; }
    public override bool UseDefaultLayout { get; }
    public override string Layout { get; }
    public override bool UseSqlite => !PlatformUtil.IsRunningUnderWindows && Project.GetCurrentTargetFrameworkId().Version.Major > 2;
  }
}
