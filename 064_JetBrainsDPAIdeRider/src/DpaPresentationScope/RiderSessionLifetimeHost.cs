/*
 * Pushes presentation-side state into the Rider frontend model: whether highlightings are ready,
 * whether they are enabled, and the content of the tool window tabs. Each class does all its work
 * in its constructor through subscriptions tied to the given lifetime, and none keeps state of its
 * own.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Environment;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DPA.Ide.Core.Presentation;
using JetBrains.IDE.Shortcuts;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.ProjectModel;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Rider.Model;
using JetBrains.Util.Extension;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing;
using DPA.Core.Model;
using DPA.Core.Settings;

namespace JetBrains.DPA.Ide.Rider.DpaPresentationScope
{
  [UsedImplicitly]
  public class HighlightingServiceStateUpdater
  {
    public HighlightingServiceStateUpdater(HighlightingService highlightingService,
      DpaModel model,
      Lifetime lifetime)
    {
      // Readiness is true only for the Ready state, and every other processing state reports
      // false.
      highlightingService.State.Subscribe(lifetime, state => { model.IsHighlightingsReady.Value = state == ProcessingState.Ready; });
    }
  }

  public class HighlightingsSettingsSubscription
  {
    public HighlightingsSettingsSubscription([NotNull] IHighlightingSettingsService highlightingSettingsService,
      DpaModel model, Lifetime lifetime)
    {
      // The binding is tied to the lifetime, so it stops when the lifetime ends.
      highlightingSettingsService.HighlightingsEnabled.BindRd(lifetime, model.HighlightigsEnabled);
    }
  }

  public class RiderToolWindowContentActivator
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<RiderToolWindowContentActivator>();

    public RiderToolWindowContentActivator(DpaModel model, Lazy<AllocationIssuesToolWindow> allocationIssuesToolWindow,
      Lazy<SqlIssuesToolWindow> sqlIssuesToolWindow,
      Lazy<AspIssuesToolWindow> aspIssuesToolWindow,
      Lazy<ThresholdsToolWindow> thresholdsToolWindow,
      Lifetime lifetime)
    {
      // The handler's return value ends the subscription once it is true. The tabs are therefore
      // filled on the first visible value only, and hidden values keep the subscription alive.
      model.IsToolWindowVisible.AdviseUntil(lifetime, isVisible =>
      {
        ourLogger.Verbose($"IsToolWindowVisible: {isVisible}");
        if (isVisible)
        {
          // Reading each Lazy value creates that tool window here, at first visibility, rather
          // than when this class is built.
          model.MemoryTab.Value = allocationIssuesToolWindow.Value.Content;
          model.SqlTab.Value = sqlIssuesToolWindow.Value.Content;
          model.AspTab.Value = aspIssuesToolWindow.Value.Content;
          model.ThresholdsTab.Value = thresholdsToolWindow.Value.Content;
        }

        return isVisible;
      });
    }
  }
}
