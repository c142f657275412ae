/*
 * Suppresses documentation when any declared element in the data context is an HTML declared
 * element. An empty context, or one without declared elements, is not suppressed, and hover docs
 * keep the base default.
 */
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Html.Html;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Impl
{
  [SolutionComponent]
  public sealed class HtmlQuickDocSuppressor : QuickDocSuppressorBase
  {
    public override bool ShouldSuppressDocumentation(IDataContext context)
    {
      if (context.IsEmpty)
        return false;

      var declaredElements = context.GetData(PsiDataConstants.DECLARED_ELEMENTS);
      if (declaredElements == null)
        return false;

      return declaredElements.Any(element => element is IHtmlDeclaredElement);
    }
  }
}
