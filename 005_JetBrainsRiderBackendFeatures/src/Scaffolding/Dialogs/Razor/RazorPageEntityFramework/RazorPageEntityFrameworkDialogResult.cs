/*
 * Carries the choices from the Entity Framework Razor page dialog after Add is pressed, while the
 * page name and OK flag are held by the base ScaffoldingDialogResult. All fields are readonly and
 * set once in the constructor.
 */
using JetBrains.IDE.UI;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageTemplate;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPageEntityFramework
{
  public class RazorPageEntityFrameworkDialogResult : ScaffoldingDialogResult
  {
    public readonly RazorPageTemplate Template;
    /// <summary>
    /// Full class names, as read from FullClassName of the chosen model and data context entries.
    /// </summary>
    public readonly string ModelClass;
    public readonly string DataContextClass;
    public readonly bool CreateAsPartialView;
    public readonly bool ReferenceScriptLibraries;
    public readonly bool UseLayoutPage;
    /// <summary>
    /// Null when the layout text box was disabled.
    /// </summary>
    public readonly string LayoutPage;

    public RazorPageEntityFrameworkDialogResult(bool isOkButton, string razorPageName, RazorPageTemplate template, string modelClass, string dataContextClass,
      bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage) : base(isOkButton, razorPageName)
    {
      Template = template;
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
      CreateAsPartialView = createAsPartialView;
      ReferenceScriptLibraries = referenceScriptLibraries;
      UseLayoutPage = useLayoutPage;
      LayoutPage = layoutPage;
    }
  }
}
