/*
 * Holds the five sub-models that the Entity Framework Razor page dialog binds its controls to,
 * starting from the requested page name and freshly created template and classes models.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageTemplate;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPageEntityFramework
{
  public class RazorPageEntityFrameworkModel
  {
    public ItemNameModel RazorPageNameModel { get; }
    public RazorPageTemplateModel RazorPageTemplateModel { get; }
    public EntityFrameworkClassesModel EntityFrameworkClassesModel { get; }
    public RazorPageOptionsModel RazorPageOptionsModel { get; }
    public LayoutPageWithSwitchModel LayoutPageWithSwitchModel { get; }

    public RazorPageEntityFrameworkModel(string razorPageName)
    {
      RazorPageNameModel = new ItemNameModel(razorPageName);
      RazorPageTemplateModel = new RazorPageTemplateModel();
      EntityFrameworkClassesModel = new EntityFrameworkClassesModel();
      // Unlike RazorPageModel, no generate-page-model option is offered here; partial view and
      // script libraries start unticked.
      RazorPageOptionsModel = new RazorPageOptionsModel(RazorPageOptions.CreateAsPartialViews(false),
        RazorPageOptions.ReferenceScriptLibraries(false));
      // The layout switch starts off, with an empty layout path.
      LayoutPageWithSwitchModel = new LayoutPageWithSwitchModel(false, "");
    }
  }
}
