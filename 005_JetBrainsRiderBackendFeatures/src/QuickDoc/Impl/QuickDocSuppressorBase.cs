/*
 * Default suppressor that suppresses neither kind of documentation, so a subclass overrides only
 * the check it needs.
 */
using JetBrains.Application.DataContext;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Impl
{
  public abstract class QuickDocSuppressorBase : IQuickDocSuppressor
  {
    public virtual bool ShouldSuppressDocumentation(IDataContext context)
    {
      return false;
    }

    public virtual bool ShouldSuppressHoverDocs(IDataContext context)
    {
      return false;
    }
  }
}
