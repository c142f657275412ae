/*
 * Forwards highlighter additions, updates and removals from the markup contributor to a
 * UnityMarkupModel. Each call is dropped silently while the model is not bound, so changes made
 * before binding or after unbinding never reach the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
  public class UnityMarkupViewModel : MarkupViewModelBase
  {
    private readonly UnityMarkupModel myMarkupModel;
    
    public UnityMarkupViewModel(UnityMarkupModel markupModel, ILogger logger) : base(logger)
    {
      myMarkupModel = markupModel;
    }

    public override void FireHighlightersAdded(List<HighlighterElement> highlighterModels)
    {
      if (myMarkupModel.IsBound)
      {
        // Logs the highlighted text of every element as a single comma-separated trace line.
        Logger.Trace("Send from backend {0}", highlighterModels.Select(model => model.Highlighter.TextToHighlight).Join(", "));
        myMarkupModel.HighlightersAdded(new HighlighterList(highlighterModels));
      }
    }

    public override void FireHighlightersModified(List<HighlighterElement> highlighterModels)
    {
      if (myMarkupModel.IsBound)
      {
        myMarkupModel.HighlightersUpdated(new HighlighterList(highlighterModels));
      }
    }

    public override void FireHighlightersRemoved(List<long> highlighterElementIds)
    {
      if (myMarkupModel.IsBound)
      {
        myMarkupModel.HighlightersRemoved(new HighlighterIdList(highlighterElementIds));
      }
    }

    public override void ExecuteUnderDaemonStateLocal(Action action)
    {
      // Runs the action directly on the calling thread, with no extra daemon state handling.
      action();
    }
  }
}
