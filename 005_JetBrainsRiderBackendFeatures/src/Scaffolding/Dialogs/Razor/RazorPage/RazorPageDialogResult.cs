/*
 * Carries the choices from the plain Razor page dialog after Add is pressed, while the page name
 * and OK flag go to the base ScaffoldingDialogResult. Every field is readonly and set once in the
 * constructor.
 */
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageTemplate;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPage
{
  public class RazorPageDialogResult : ScaffoldingDialogResult
  {
    public readonly bool GeneratePageModel;
    public readonly bool CreateAsPartialView;
    public readonly bool ReferenceScriptLibraries;
    public readonly bool UseLayoutPage;
    /// <summary>
    /// Null when the dialog's layout text box was disabled; otherwise the path typed into it.
    /// </summary>
    public readonly string LayoutPage;

    public RazorPageDialogResult(bool isOkButton, string razorPageName, bool generatePageModel, bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage) :
      base(isOkButton, razorPageName)
    {
      GeneratePageModel = generatePageModel;
      CreateAsPartialView = createAsPartialView;
      ReferenceScriptLibraries = referenceScriptLibraries;
      UseLayoutPage = useLayoutPage;
      LayoutPage = layoutPage;
    }
  }
}
