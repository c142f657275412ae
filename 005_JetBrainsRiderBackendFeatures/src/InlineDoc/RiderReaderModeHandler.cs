/*
 * Keeps daemon highlighting current for documents shown in reader mode. The constructor subscribes
 * to every markup adapter the host exposes. For each adapter that has a doc-render extension
 * model, it watches that model's set of reader-mode editors. When an editor is added, it asks the
 * daemon to re-analyse the adapter's document.
 */
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Backend.Features.Daemon;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.InlineDoc
{
  [SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class RiderReaderModeHandler
  {
    public static Key<DocRenderDocumentExtModel> DOC_RENDER_DOCUMENT_MODEL_EXTENSION_KEY =
      new Key<DocRenderDocumentExtModel>("DOC_RENDER_DOCUMENT_MODEL_EXTENSION_KEY");

    private readonly ILogger myLogger;
    private readonly ISolution mySolution;
    private readonly DocumentsOperationModel myDocumentsOperationModel;
    private readonly IDaemon myDaemon;

    public RiderReaderModeHandler(ILogger logger, Lifetime lifetime, RiderMarkupHost markupHost,
      ISolution solution, DocumentsOperationModel documentsOperationModel, IDaemon daemon)
    {
      myLogger = logger;
      mySolution = solution;
      myDocumentsOperationModel = documentsOperationModel;
      myDaemon = daemon;

      // The handler gets a lifetime for each adapter, so the subscriptions made for that adapter
      // end with it.
      markupHost.MarkupAdapters.View(lifetime, HandleReaderModeInMarkup);
    }

    private void HandleReaderModeInMarkup(Lifetime lifetime, IRiderMarkupModelAdapter adapter)
    {
      var docRenderModel = adapter.GetExtension<DocRenderDocumentExtModel>(DOC_RENDER_DOCUMENT_MODEL_EXTENSION_KEY);
      // Adapters without the extension model are skipped, and nothing is subscribed for them.
      if (docRenderModel == null)
      {
        return;
      }

      docRenderModel.ReaderModdedEditors.AdviseAddRemove(lifetime, (addRemove, _, _) =>
      {
        // Only additions cause invalidation; removing a reader-mode editor leaves the existing
        // highlighting as it is.
        if (addRemove == AddRemove.Add)
        {
          myDaemon.Invalidate("Opened a ReaderMode editor over a document", adapter.DocumentMarkup.Document);
        }
      });
    }
  }
}
