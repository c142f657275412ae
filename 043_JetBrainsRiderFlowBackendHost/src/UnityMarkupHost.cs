/*
 * Mirrors document markup to the connected Unity-side client. While the connection is alive, each
 * markup session the client opens starts a daemon session for its document, scoped to both that
 * session and the connection. Each daemon session waits until the registration host reports the
 * registry ready. Then, under a read lock, it binds the daemon model, keeps the document markup
 * alive, and wires a RiderMarkupModelContributor that turns markup events into highlighter updates
 * pushed through a UnityMarkupViewModel. Each contributor is published in MarkupAdapters for the
 * length of its session.
 */
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionComponent]
  public class UnityMarkupHost : IMarkupAdaptersProvider
  {
    /// <summary>
    /// Each adapter added here is removed when the session lifetime it was added with ends.
    /// </summary>
    public ViewableSet<IRiderMarkupModelAdapter> MarkupAdapters { get; } = new ViewableSet<IRiderMarkupModelAdapter>();

    private readonly IDocumentMarkupManager myDocumentMarkupManager;
    private readonly HighlighterRegistrationHostBase myRegistrationHost;
    private readonly ILogger myLogger;
    private readonly RdBackend.Common.Features.Documents.IDocumentHost myDocumentHost;
    private readonly System.Collections.Generic.IEnumerable<IRiderHighlighterSuppressor> myHighlighterSuppressors;
    private readonly HighlightingAttributeRegistry myHighlightingAttributeRegistry;
    private readonly ISolution mySolution;
    private readonly System.Collections.Generic.IReadOnlyList<IRiderHighlighterModelCreator> myModelCreators;
    private readonly DaemonHostBase myDaemonHost;
    private readonly DaemonImpl myDaemonImpl;
    private readonly IShellLocks myLocks;
    private readonly RiderMarkupSuppressors mySuppressors;

    public UnityMarkupHost(IDocumentMarkupManager documentMarkupManager, Lifetime lifetime, UnityHighlighterRegistrationHost registrationHost, ILogger logger, 
      RdBackend.Common.Features.Documents.IDocumentHost documentHost, 
      System.Collections.Generic.IEnumerable<IRiderHighlighterModelCreator> modelCreators, 
      DaemonImpl daemonImpl, 
      HighlightingAttributeRegistry highlightingAttributeRegistry, 
      ISolution solution, 
      UnityDaemonHost daemonHost, 
      UnityProtocolController protocolController,
      System.Collections.Generic.IEnumerable<IRiderHighlighterSuppressor> highlighterSuppressors,
      IShellLocks locks,
      RiderMarkupSuppressors suppressors)
    {
      myDocumentMarkupManager = documentMarkupManager;
      myRegistrationHost = registrationHost;
      myLogger = logger;
      myDocumentHost = documentHost;
      myHighlighterSuppressors = highlighterSuppressors;
      myHighlightingAttributeRegistry = highlightingAttributeRegistry;
      mySolution = solution;
      myDaemonHost = daemonHost;

      var list = modelCreators.AsList();
      // Sorted by descending priority, so with priorities 10 and 5 the creator with 10 comes first
      // in the producer's list.
      list.Sort((a, b) => b.Priority.CompareTo(a.Priority));
      myModelCreators = list.ToIReadOnlyList();

      myDaemonImpl = daemonImpl;
      myLocks = locks;
      mySuppressors = suppressors;

      ReactiveEx.WhenTrue(protocolController.UnityConnectionAlive, lifetime, lf =>
      {
        var model = protocolController.GetModel<UnitySolutionModel>();

        var api = model.RiderFlowModel.Value;

        api.MarkupSessions.View(lf, (sessionLifetime, documentId, markupModel) =>
        {
          // The intersected lifetime ends when either the markup session or the connection goes
          // away.
          StartDaemonSessionForDocument(sessionLifetime.Intersect(lf), documentId, markupModel, api.DaemonModel);
        });
      });
    }

    private void StartDaemonSessionForDocument(Lifetime sessionLifetime, RdDocumentId documentId, UnityMarkupModel markupModel, RdDaemonModel daemonModel)
    {
      // Nothing below runs until the registration host has set RegistryReady.
      ReactiveEx.WhenTrue(myRegistrationHost.RegistryReady, sessionLifetime, terminationLifetime =>
      {
        using (ReadLockCookie.Create())
        {
          var document = myDocumentHost.TryGetDocument(documentId);
          // A markup session for a document the host cannot find is treated as a broken invariant,
          // not as a case to skip.
          Assertion.Assert(document != null, "document != null");

          Assertion.Assert(document.GetProtocolSynchronizer().DocumentModel != null, "documentModel != null");

          myDaemonHost.BindDaemonModel(sessionLifetime, document, daemonModel);

          // Keeps the document's markup model alive for the whole session while its highlighters
          // are mirrored.
          var debugSessionDocumentMarkup = myDocumentMarkupManager.GetMarkupModelAndKeepAlive(sessionLifetime, document);

          var modelProducer = new RiderHighlighterModelProducer(myLogger, myModelCreators, myHighlighterSuppressors, document.GetProtocolSynchronizer());
          var suppressor = mySuppressors.CreateSuppressor(sessionLifetime);

          var viewModel = new UnityMarkupViewModel(markupModel, myLogger);

          var contributor = new RiderMarkupModelContributor(sessionLifetime, myLogger, mySolution, debugSessionDocumentMarkup, viewModel, modelProducer, suppressor, myHighlightingAttributeRegistry);

          // Stores the suppressor on the document under MarkupHostEx.Key; a later session for the
          // same document overwrites it.
          document.PutData(MarkupHostEx.Key, suppressor);

          MarkupAdapters.Add(sessionLifetime, contributor);

          // When the suppressor is released, the contributor flushes the highlighters it queued in
          // the meantime, and the check at session end expects that queue to be empty.
          suppressor.OnRelease(contributor.FlushQueuedHighlighters);

          sessionLifetime.OnTermination(() => contributor.AssertFlushed());

          // Subscribing to markup events before sending the existing highlighters means that a
          // highlighter added between the two steps is still reported.
          sessionLifetime.Bracket(() =>
          {
            myLogger.Verbose("Start viewing DocumentMarkup changes for {0}", document);
            myDocumentMarkupManager.AdviseMarkupEvents(sessionLifetime, document, contributor);
            contributor.SendExistingHighlighters();
          }, () => { myLogger.Verbose("Stop viewing DocumentMarkup changes for {0}", document); });
        }
      });
    }
  }
}
