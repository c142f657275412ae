/*
 * Groups the three sub-models that the plain Razor page dialog binds its controls to, seeded with
 * the requested page name.
 */
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPage
{
  public class RazorPageModel
  {
    public ItemNameModel RazorPageNameModel { get; }
    public RazorPageOptionsModel RazorPageOptionsModel { get; }
    public LayoutPageWithSwitchModel LayoutPageWithSwitchModel { get; }

    public RazorPageModel([NotNull] string razorPageName)
    {
      RazorPageNameModel = new ItemNameModel(razorPageName);
      // Partial view and script libraries start unticked.
      RazorPageOptionsModel = new RazorPageOptionsModel(RazorPageOptions.GeneratePageModelClassOption(), RazorPageOptions.CreateAsPartialViews(false),
        RazorPageOptions.ReferenceScriptLibraries(false));
      // The layout switch starts off, with an empty layout path.
      LayoutPageWithSwitchModel = new LayoutPageWithSwitchModel(false, "");
    }
  }
}
