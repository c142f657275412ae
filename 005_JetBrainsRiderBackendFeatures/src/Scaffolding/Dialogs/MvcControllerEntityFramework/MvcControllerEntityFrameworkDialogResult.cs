/*
 * Carries what the MVC controller dialog collected back to the caller once OK is pressed. The OK
 * flag and controller name go to the base result, and the remaining fields hold the chosen model
 * and data context class names, the view generation flags and the layout page path. Every field is
 * set once in the constructor.
 */
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.MvcControllerEntityFramework
{
  public class MvcControllerEntityFrameworkDialogResult : ScaffoldingDialogResult
  {
    [CanBeNull] public readonly string ModelClass;
    [CanBeNull] public readonly string DataContextClass;

    public readonly bool GenerateViews;
    public readonly bool ReferenceScriptLibraries;

    public readonly bool UseLayoutPage;
    [CanBeNull] public readonly string LayoutPage;

    public MvcControllerEntityFrameworkDialogResult(bool isOkButton, string controllerName,
      [CanBeNull] string modelClass, [CanBeNull] string dataContextClass,
      bool generateViews, bool referenceScriptLibraries, bool useLayoutPage, [CanBeNull] string layoutPage)
      : base(isOkButton, controllerName)
    {
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
      GenerateViews = generateViews;
      ReferenceScriptLibraries = referenceScriptLibraries;
      UseLayoutPage = useLayoutPage;
      LayoutPage = layoutPage;
    }
  }
}
