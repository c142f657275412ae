/*
 * Groups the models that the Razor CRUD dialog binds its controls to, giving the dialog and its OK
 * handler one shared state. The defaults are a fresh Entity Framework class model, both Razor
 * options off, and layout page use off with an empty path.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPageEntityFrameworkCrud
{
  public class RazorPageEntityFrameworkCrudModel
  {
    public EntityFrameworkClassesModel EntityFrameworkClassesModel { get; }
    public RazorPageOptionsModel RazorPageOptionsModel { get; }
    public LayoutPageWithSwitchModel LayoutPageWithSwitchModel { get; }

    public RazorPageEntityFrameworkCrudModel()
    {
      EntityFrameworkClassesModel = new EntityFrameworkClassesModel();
      RazorPageOptionsModel = new RazorPageOptionsModel(RazorPageOptions.CreateAsPartialViews(false),
        RazorPageOptions.ReferenceScriptLibraries(false));
      LayoutPageWithSwitchModel = new LayoutPageWithSwitchModel(false, "");
    }
  }
}
