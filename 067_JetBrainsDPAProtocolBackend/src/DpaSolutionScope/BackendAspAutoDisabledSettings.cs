/*
 * Exposes the solution's ASP auto-disable settings to the core through IAspAutoDisabledSettings.
 * The three read-only properties are the solution's own property objects, taken once in the
 * constructor. Each setter fires the matching signal on the solution, so no state is held here.
 */
using System;
using DPA.Core.Presentation;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Protocol.Backend.DpaSolutionScope
{
  [UsedImplicitly]
  public class BackendAspAutoDisabledSettings : IAspAutoDisabledSettings
  {
    private readonly DpaProtocolSolution myRoot;

    public BackendAspAutoDisabledSettings(DpaProtocolSolution solution, Lifetime lifetime)
    {
      myRoot = solution;
      AutoDisableAspInspectionsEventsPerFrameCount = solution.AutoDisableAspInspectionsEventsPerFrameCount;
      AutoDisableAspInspectionsFrameSize = solution.AutoDisableAspInspectionsFrameSize;
      IsOnAutoDisableAspInspections = solution.IsOnAutoDisableAspInspections;
    }

    public IReadonlyProperty<int> AutoDisableAspInspectionsEventsPerFrameCount { get; }
    public IReadonlyProperty<TimeSpan> AutoDisableAspInspectionsFrameSize { get; }
    public IReadonlyProperty<bool> IsOnAutoDisableAspInspections { get; }

    /// <summary>
    /// Fires the solution's controller-action signal with the given flag. Nothing is cached
    /// locally, so each call fires again, even when the value repeats.
    /// </summary>
    public void SetIsAutoDisabledAspControllerActionDurationInspection(bool isAutoDisabled)
    {
      myRoot.IsAutoDisabledAspControllerActionDuration.Fire(isAutoDisabled);
    }

    public void SetIsAutoDisabledAspHandlerDurationInspection(bool isAutoDisabled)
    {
      myRoot.IsAutoDisabledAspHandlerDuration.Fire(isAutoDisabled);
    }

    public void SetIsAutoDisabledAspViewComponentDurationInspection(bool isAutoDisabled)
    {
      myRoot.IsAutoDisabledAspViewComponentDuration.Fire(isAutoDisabled);
    }
  }
}
