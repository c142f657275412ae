/*
 * MVC view command that stores template, model, data context, partial view, script and layout
 * choices as overridden properties. GenerateViewBase reads them to build the flags. SQLite is
 * enabled only off Windows on framework major versions above 2. Unlike the page commands, it takes
 * no Bootstrap version.
 */
using System;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;
using JetBrains.ProjectModel;
using JetBrains.Util;


namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.View
{
  public class AddMvcView : GenerateViewBase
  {
    public AddMvcView(IProject project, string name, IProjectFolder location,
      RazorPageTemplate template, string modelClass, string dataContextClass,
      bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage)
      : base(project, name, location)
    {
      // The enum's string form becomes the positional template argument after the view name.
      Template = template.ToString();
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
      PartialView = createAsPartialView;
      ReferenceScriptLibraries = referenceScriptLibraries;
      // The default layout applies unless a layout page is requested and non-empty, so --layout
      // and --useDefaultLayout are never both emitted.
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
    /// <summary>
    /// For example, a framework major version of 3 on macOS gives true, and any version on Windows
    /// gives false.
    /// </summary>
    public override bool UseSqlite => !PlatformUtil.IsRunningUnderWindows && Project.GetCurrentTargetFrameworkId().Version.Major > 2;
  }
}
