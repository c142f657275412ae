// Stand-in for the vendor platform's MarkupViewModelBase: the other side's markup of a document, to
// which a markup contributor sends the highlighters it adds, changes and removes.
using System;
using System.Collections.Generic;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public abstract class MarkupViewModelBase
  {
    protected MarkupViewModelBase(ILogger logger) { Logger = logger; }

    protected ILogger Logger { get; }

    public abstract void FireHighlightersAdded(List<HighlighterElement> highlighterModels);
    public abstract void FireHighlightersModified(List<HighlighterElement> highlighterModels);
    public abstract void FireHighlightersRemoved(List<long> highlighterElementIds);

    /// <summary>Runs the action as the daemon's state of this markup requires.</summary>
    public abstract void ExecuteUnderDaemonStateLocal(Action action);
  }
}
