/*
 * Suppresses hover documentation exactly when QuickDocCandidatesProvider.CanNavigate is true for
 * the context. Full documentation requests keep the base class answer, which is not to suppress.
 */
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Impl
{
  [SolutionComponent]
  public sealed class AmbiguousSymbolHoverDocSuppressor : QuickDocSuppressorBase
  {
    public AmbiguousSymbolHoverDocSuppressor(QuickDocCandidatesProvider quickDocCandidatesProvider)
    {
      QuickDocCandidatesProvider = quickDocCandidatesProvider;
    }

    private QuickDocCandidatesProvider QuickDocCandidatesProvider { get; }

    public override bool ShouldSuppressHoverDocs(IDataContext context)
    {
      return QuickDocCandidatesProvider.CanNavigate(context);
    }
  }
}
