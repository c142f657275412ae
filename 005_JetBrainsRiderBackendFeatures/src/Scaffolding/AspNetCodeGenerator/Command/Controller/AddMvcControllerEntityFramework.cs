/*
 * MVC controller command backed by Entity Framework. It turns the dialog choices into overridden
 * properties: model and data context names, view generation, script references and layout. It
 * enables SQLite only off Windows on framework major versions above 2.
 */
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller
{
  public class AddMvcControllerEntityFramework : GenerateControllerBase
  {
    public AddMvcControllerEntityFramework(IProject project, string name, IProjectFolder location,
      string modelClass, string dataContextClass, bool generateViews, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage, int bootstrapVersion) : base(project, name, location, bootstrapVersion)
    {
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
      // Stored inverted, so generateViews = false yields NoViews = true.
      NoViews = !generateViews;
      ReferenceScriptLibraries = referenceScriptLibraries;
      // The default layout is used unless a layout page is both requested and non-empty. For
      // example, useLayoutPage true with "" still gives the default and leaves Layout null.
      var useDefaultLayout = !useLayoutPage || layoutPage.IsNullOrEmpty();
      UseDefaultLayout = useDefaultLayout;
      if (!useDefaultLayout)
        Layout = layoutPage;
    }

    public override string ModelClass { get; }
    public override string DataContextClass { get; }
    public override bool NoViews { get; }
    public override bool ReferenceScriptLibraries { get; }
    public override bool UseDefaultLayout { get; }
    public override string Layout { get; }
    public override bool UseSqlite => !PlatformUtil.IsRunningUnderWindows && Project.GetCurrentTargetFrameworkId().Version.Major > 2;
  }
}
