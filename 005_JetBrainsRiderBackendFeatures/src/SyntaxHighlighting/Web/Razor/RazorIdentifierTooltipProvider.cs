/*
 * Registers a solution component that provides identifier tooltips for Razor, which the Razor
 * identifier highlighting names as its tooltip provider. It adds no behavior and only passes its
 * dependencies to the generic base provider.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Daemon.Tooltips;
using JetBrains.MelbeTra.Feature.Services.Descriptions;
using JetBrains.MelbeTra.Feature.Services.UI;
using JetBrains.MelbeTra.Psi.Razor;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Razor
{
  [SolutionComponent]
  public class RazorIdentifierTooltipProvider : IdentifierTooltipProvider<RazorLanguage>
  {
    public RazorIdentifierTooltipProvider(Lifetime lifetime, ISolution solution,
        IDeclaredElementDescriptionPresenter presenter,
        DeclaredElementPresenterTextStylesService textStylesService,
        IIdentifierTooltipSuppressor identifierTooltipSuppressor)
      : base(lifetime, solution, presenter, textStylesService, identifierTooltipSuppressor)
    {
    }
  }
}
