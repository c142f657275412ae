// Stand-in for the vendor platform's helpers of a document's breadcrumbs: the IDE's request of them.
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class CrumbsSessionEx
  {
    /// <summary>The breadcrumbs session of the document's model (none for a model without the breadcrumbs extension).</summary>
    public static IViewableProperty<CrumbSession> GetCrumbsSession(this IDocumentViewModel documentModel) =>
      (documentModel as RiderDocumentViewModel)?.Model.Extensions.OfType<CrumbsDocumentExtension>().FirstOrDefault()?.CrumbSession
      ?? new ViewableProperty<CrumbSession>();
  }
}
