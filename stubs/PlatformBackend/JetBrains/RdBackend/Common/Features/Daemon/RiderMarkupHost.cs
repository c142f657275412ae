// Stand-in for the vendor platform's RiderMarkupHost: for each document that the IDE opens with a
// markup model, an adapter that keeps the backend document's markup in that model, for as long as
// the document stays open; the markup holds the lifetime of its adapter.
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  [SolutionComponent]
  public class RiderMarkupHost
  {
    public static readonly Key<StrongBox<Lifetime>> MarkupLifetimeKey = new Key<StrongBox<Lifetime>>("MarkupLifetime");

    /// <summary>The markup adapter of a document, put on the document while the adapter lives.</summary>
    public static readonly Key<IRiderMarkupModelAdapter> HighlighterAdapterKey = new Key<IRiderMarkupModelAdapter>("HighlighterAdapter");

    public RiderMarkupHost(Lifetime lifetime, ISolution solution, DocumentHostBase documentHost, IDocumentMarkupManager markupManager)
    {
      var documents = solution.GetProtocolSolution().DocumentsOperationModel.Documents;
      documentHost.OpenedDocuments.View(lifetime, (documentLifetime, documentId, document) =>
      {
        if (!documents.TryGetValue(documentId, out var model)) return;
        var markupModel = model.Extensions.OfType<MarkupDocumentExtension>().FirstOrDefault();
        if (markupModel == null) return;
        var markup = markupManager.GetMarkupModel(document);
        markup.PutData(MarkupLifetimeKey, new StrongBox<Lifetime>(documentLifetime));
        var adapter = new RiderMarkupModelContributor(documentLifetime, markup, markupModel);
        MarkupAdapters.Add(adapter);
        document.PutData(HighlighterAdapterKey, adapter);
        documentLifetime.OnTermination(() =>
        {
          document.PutData<IRiderMarkupModelAdapter>(HighlighterAdapterKey, null);
          MarkupAdapters.Remove(adapter);
        });
      });
    }

    public IViewableSet<IRiderMarkupModelAdapter> MarkupAdapters { get; } = new ViewableSet<IRiderMarkupModelAdapter>();
  }
}
