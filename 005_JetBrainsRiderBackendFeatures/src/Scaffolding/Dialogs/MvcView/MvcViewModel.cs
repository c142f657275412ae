/*
 * Groups the per-section models that the MVC view dialog binds its controls to, so the dialog and
 * its OK handler share one state object. The constructor sets the defaults: the given view name,
 * the Empty template, fresh Entity Framework class selections, both Razor options off, and layout
 * page use off with an empty path.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageTemplate;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.MvcView
{
  public class MvcViewModel
  {
    public ItemNameModel MvcViewNameModel { get; }
    public RazorPageTemplateModel RazorPageTemplateModel { get; }
    public EntityFrameworkClassesModel EntityFrameworkClassesModel { get; }
    public RazorPageOptionsModel RazorPageOptionsModel { get; }
    public LayoutPageWithSwitchModel LayoutPageWithSwitchModel { get; }

    public MvcViewModel(string viewName)
    {
      MvcViewNameModel = new ItemNameModel(viewName);
      RazorPageTemplateModel = new RazorPageTemplateModel(RazorPageTemplate.Empty);
      EntityFrameworkClassesModel = new EntityFrameworkClassesModel();
      RazorPageOptionsModel = new RazorPageOptionsModel(RazorPageOptions.CreateAsPartialViews(false),
        RazorPageOptions.ReferenceScriptLibraries(false));
      LayoutPageWithSwitchModel = new LayoutPageWithSwitchModel(false, "");
    }
  }
}
