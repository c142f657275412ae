/*
 * Mirrors the highlighting service's processing state into the model flag, which is true only
 * while the state is Ready.
 */
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using DPA.Core.Model;

namespace JetBrains.DPA.Ide.Core.IdeEvents
{
  [UsedImplicitly]
  public class HighlightingServiceStateUpdater
  {
    public HighlightingServiceStateUpdater(HighlightingService highlightingService,
      DpaModel model, Lifetime lifetime)
    {
      // The subscription ends with the given lifetime, and every state change overwrites the flag.
      highlightingService.State.Subscribe<ProcessingState>(lifetime,
        state => { model.IsHighlightingsReady.Value = state == ProcessingState.Ready; }, false);
    }
  }
}
