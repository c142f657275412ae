/*
 * Holds the MVC view dialog's answers for the caller. The base receives the OK flag and view name,
 * and the fields keep the template, the optional model and data context class names, the partial
 * view and script flags, and the layout page choice. All fields are readonly and filled only by
 * the constructor.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.MvcView
{
  public class MvcViewDialogResult : ScaffoldingDialogResult
  {
    public readonly RazorPageTemplate Template;

    [CanBeNull] public readonly string ModelClass;
    [CanBeNull] public readonly string DataContextClass;

    public readonly bool CreateAsPartialView;
    public readonly bool ReferenceScriptLibraries;

    public readonly bool UseLayoutPage;
    [CanBeNull] public readonly string LayoutPage;

    public MvcViewDialogResult(bool isOkButton, string viewName, RazorPageTemplate template,
      [CanBeNull] string modelClass, [CanBeNull] string dataContextClass, bool createAsPartialView,
      bool referenceScriptLibraries, bool useLayoutPage, [CanBeNull] string layoutPage)
      : base(isOkButton, viewName)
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
