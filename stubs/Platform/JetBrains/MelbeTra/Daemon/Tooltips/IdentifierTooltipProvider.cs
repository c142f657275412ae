// Stand-in for the vendor platform's IdentifierTooltipProvider: the tooltip of an identifier of a language's files: the description of the element it names.
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Descriptions;
using JetBrains.MelbeTra.Feature.Services.UI;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Tooltips
{
  public abstract class IdentifierTooltipProvider<TLanguage> where TLanguage : PsiLanguageType
  {
    private readonly IDeclaredElementDescriptionPresenter myPresenter;

    protected IdentifierTooltipProvider(Lifetime lifetime, ISolution solution, IDeclaredElementDescriptionPresenter presenter,
      DeclaredElementPresenterTextStylesService textStylesService, IIdentifierTooltipSuppressor identifierTooltipSuppressor)
    {
      myPresenter = presenter;
    }

    public virtual string GetTooltip(IDeclaredElement element) => element == null ? null : myPresenter.GetDeclaredElementDescription(element);
  }
}
