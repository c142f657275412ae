// Stand-in for the vendor platform's RiderMarkupModelContributor: follows the highlighters of a
// backend document's markup, by id, while its lifetime lasts. Made for the IDE's markup model of a
// document, it sends none of them (the protocol's highlighter model is abstract there) and removals
// still reach that model. Made for a markup view model, it sends the model of each highlighter (by
// the producer's creators) as it is added and the id of each one removed; while its suppressor
// holds the session back, the added ones wait until they are flushed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public class RiderMarkupModelContributor : IRiderMarkupModelAdapter, IDocumentMarkupListener
  {
    private readonly MarkupDocumentExtension myModel;
    private readonly ConcurrentDictionary<long, IHighlighter> myHighlighters = new ConcurrentDictionary<long, IHighlighter>();
    private readonly ILogger myLogger;
    private readonly MarkupViewModelBase myViewModel;
    private readonly RiderHighlighterModelProducer myProducer;
    private readonly RiderMarkupSuppressor mySuppressor;
    private readonly List<IHighlighter> myQueued = new List<IHighlighter>();

    public RiderMarkupModelContributor(Lifetime lifetime, IDocumentMarkup documentMarkup, MarkupDocumentExtension model)
    {
      DocumentMarkup = documentMarkup;
      myModel = model;
      foreach (var highlighter in documentMarkup.GetHighlightersEnumerable()) Add(highlighter);
      documentMarkup.HighlighterAdded.Advise(lifetime, Add);
      documentMarkup.HighlighterRemoved.Advise(lifetime, highlighter =>
      {
        myHighlighters.TryRemove(highlighter.Id, out _);
        myModel.Highlighters.Remove(highlighter.Id);
      });
    }

    public RiderMarkupModelContributor(Lifetime lifetime, ILogger logger, ISolution solution, IDocumentMarkup documentMarkup,
      MarkupViewModelBase viewModel, RiderHighlighterModelProducer producer, RiderMarkupSuppressor suppressor,
      HighlightingAttributeRegistry registry)
    {
      DocumentMarkup = documentMarkup;
      myLogger = logger;
      myViewModel = viewModel;
      myProducer = producer;
      mySuppressor = suppressor;
    }

    public IDocumentMarkup DocumentMarkup { get; }
    public IDocument Document => DocumentMarkup.Document;

    private void Add(IHighlighter highlighter)
    {
      myHighlighters[highlighter.Id] = highlighter;
    }

    /// <summary>Sends the highlighters that the markup already has.</summary>
    public void SendExistingHighlighters() => Send(DocumentMarkup.GetHighlightersEnumerable().ToList());

    public void OnAdded(IHighlighter highlighter)
    {
      if (mySuppressor.IsSuppressed)
      {
        lock (myQueued) myQueued.Add(highlighter);
        return;
      }
      Send(new[] { highlighter });
    }

    public void OnRemoved(IHighlighter highlighter)
    {
      lock (myQueued)
        if (myQueued.Remove(highlighter)) return;
      if (!myHighlighters.TryRemove(highlighter.Id, out _)) return;
      myViewModel.ExecuteUnderDaemonStateLocal(() => myViewModel.FireHighlightersRemoved(new List<long> { highlighter.Id }));
    }

    /// <summary>Sends the highlighters added while the session was held back.</summary>
    public void FlushQueuedHighlighters()
    {
      List<IHighlighter> queued;
      lock (myQueued)
      {
        queued = myQueued.ToList();
        myQueued.Clear();
      }
      Send(queued);
    }

    /// <summary>Logs an error for the highlighters that still wait to be sent.</summary>
    public void AssertFlushed()
    {
      lock (myQueued)
        if (myQueued.Count > 0) myLogger.Error($"{myQueued.Count} highlighters of {Document} were never sent");
    }

    private void Send(IReadOnlyCollection<IHighlighter> highlighters)
    {
      var elements = new List<HighlighterElement>();
      foreach (var highlighter in highlighters)
      {
        var model = myProducer.CreateModel(highlighter);
        if (model == null) continue;
        Add(highlighter);
        elements.Add(new HighlighterElement(model));
      }
      if (elements.Count > 0) myViewModel.ExecuteUnderDaemonStateLocal(() => myViewModel.FireHighlightersAdded(elements));
    }

    public T GetExtension<T>(Key<T> key) where T : RdBindableBase, new() => myModel.GetOrCreateExtension(key.Name, () => new T());

    public IHighlighter GetHighlighter(long id) => myHighlighters.TryGetValue(id, out var highlighter) ? highlighter : null;
  }
}
