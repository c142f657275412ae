/*
 * Carries the Razor CRUD dialog's answers back to the caller. The base gets the OK flag and null
 * as its name, since this dialog asks for no name. The fields hold the model and data context
 * class names, the partial view and script flags, and the layout page choice, each set only in the
 * constructor.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPageEntityFrameworkCrud
{
  public class RazorPageEntityFrameworkCrudDialogResult : ScaffoldingDialogResult
  {
    [CanBeNull] public readonly string ModelClass;
    [CanBeNull] public readonly string DataContextClass;

    public readonly bool CreateAsPartialView;
    public readonly bool ReferenceScriptLibraries;

    public readonly bool UseLayoutPage;
    [CanBeNull] public readonly string LayoutPage;

    public RazorPageEntityFrameworkCrudDialogResult(bool isOkButton, [CanBeNull] string modelClass,
      [CanBeNull] string dataContextClass, bool createAsPartialView,
      bool referenceScriptLibraries, bool useLayoutPage, [CanBeNull] string layoutPage) : base(isOkButton, null)
    {
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
      CreateAsPartialView = createAsPartialView;
      ReferenceScriptLibraries = referenceScriptLibraries;
      UseLayoutPage = useLayoutPage;
      LayoutPage = layoutPage;
    }
  }
}
