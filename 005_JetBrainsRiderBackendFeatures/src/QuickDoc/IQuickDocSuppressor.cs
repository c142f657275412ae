/*
 * Decides from a data context whether to suppress documentation, separately for the general and
 * hover cases.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;

namespace JetBrains.Rider.Backend.Features.QuickDoc;

public interface IQuickDocSuppressor {
  bool ShouldSuppressDocumentation([NotNull] IDataContext context);

  bool ShouldSuppressHoverDocs([NotNull] IDataContext context);
}
