/*
 * Maps timeline filters onto the FiltersAccess properties and groups by matching each visited
 * filter's Id. Enum filters are wrapped as EnumFilter and assigned by filter type or event
 * property id. Radio-button filters become ToggleFilter members of the by-event group. Yes/no
 * filters are split into three YesNoFilter views for thread state or file I/O direction. A filter
 * whose Id matches no case is still recorded by the base class but exposed by no property.
 */
using JetBrains.Application.Parts;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Filters;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.Features.Filtration.InstantiatedFilters;
using JetBrains.DotTrace.Features.Timeline.Filtration.FilterDefinitions;
using JetBrains.DotTrace.Sdk.SnapshotScope.Filters;
using JetBrains.Common.Util;
using JetBrains.Common.Timeline.EventLog.Interface;

#nullable enable

namespace JetBrains.DotTrace.Sdk.SnapshotComponents.Timeline
{
  [SnapshotComponent]
  public class FiltersAccessTimelineImpl : FiltersAccess
  {
    public FiltersAccessTimelineImpl(IDataContainer<Features.Filtration.InstantiatedFilters.InstantiatedFilters>? filters, AttributedInputs inputs) : base(filters, inputs)
    {
    }

    protected override void ProcessEnumFilter<TKey, TPayload>(IInstantiatedEnumFilter<TKey, TPayload> modelFilter, AttributedInputs inputs) 
    {
      // The cast assumes a LongPayload payload; a filter with another payload type throws
      // InvalidCastException before the switch. The wrapper is built even when no case matches.
      var filter = new SnapshotScope.Filters.EnumFilter<TKey>((IInstantiatedEnumFilter<TKey, LongPayload>)modelFilter, inputs);
      switch (modelFilter.Id)
      {
        case SubsystemsFilterId:
          BySubsystem = filter;
          break;
        case ThreadFilterId:
          ByThread = filter;
          break;
        // Property patterns compare PropertyId with the enum value as an int. The first matching
        // case wins, and a later filter matching the same case overwrites the property.
        case EventPropertyFilterId { PropertyId: (int)KnownEventProperties.General_CpuCore }:
          ByCpuCore = filter;
          break;
        case EventPropertyFilterId { PropertyId: (int)KnownEventProperties.General_ActivatingThread }:
          ByActivatingThread = filter;
          break;
        case EventPropertyFilterId { PropertyId: (int)KnownEventProperties.Memory_objType }:
          ByAllocatedType = filter;
          break;
        case EventPropertyFilterId { PropertyId: (int)KnownEventProperties.Memory_GC_objSize }:
          ByGcHeap = filter;
          break;
        case EventPropertyFilterId { PropertyId: (int)KnownEventProperties.Memory_GC_ObjectAge }:
          ByGcGen = filter;
          break;
        case EventPropertyFilterId { PropertyId: (int)KnownEventProperties.Memory_GC_timeMs }:
          ByGcType = filter;
          break;
        case EventPropertyFilterId { PropertyId: (int)KnownEventProperties.FileIO_File }:
          ByFileIoFileName = filter;
          break;
      }
    }

    protected override void ProcessRadioButtonFilter<TPayload>(IInstantiatedRadioButtonFilter<TPayload> modelFilter, AttributedInputs inputs)
    {
      var filter = new ToggleFilter((IInstantiatedRadioButtonFilter<LongPayload>)modelFilter);
      switch (modelFilter.Id)
      {
        // TimeSubjectFilterId is tested before ToggleFilterId. Toggle filters are then split by
        // event type id, and event types not listed are dropped.
        case TimeSubjectFilterId:
          myByEvent.Time = filter;
          break;
        case ToggleFilterId toggleFilterId:
          switch ((KnownEventTypes)toggleFilterId.EventTypeUId.EventId)
          {
            case KnownEventTypes.Memory:
              myByEvent.MemoryAllocations = filter;
              break;
            case KnownEventTypes.GC:
              myByEvent.GarbageCollector = filter;
              break;
            case KnownEventTypes.JIT:
              myByEvent.Jit = filter;
              break;
            case KnownEventTypes.FileIO:
              myByEvent.FileIo = filter;
              break;
          }
          break;
      }
    }

    protected override void ProcessYesNoFilter<TPayload>(IInstantiatedYesNoFilter<TPayload> modelFilter, AttributedInputs inputs)
    {
      var filter = (IInstantiatedYesNoFilter<LongPayload>)modelFilter;
      switch (modelFilter.Id)
      {
        case LayerEventTypesFilterId { LayerId: (int)KnownLayerIds.TracingSchedule_TracingSchedule }:
          // One yes/no filter feeds three views: one built without a value, Running built with
          // true and Waiting built with false.
          myByThreadState.None = new YesNoFilter(filter);
          myByThreadState.Running = new YesNoFilter(filter, true);
          myByThreadState.Waiting = new YesNoFilter(filter, false);
          break;
        case EventPropertyFilterId { PropertyId: (int)KnownEventProperties.FileIO_Operation }:
          // Same pattern for file I/O operations: Read is built with true and Write with false.
          myByFileIoDirection.None = new YesNoFilter(filter);
          myByFileIoDirection.Read = new YesNoFilter(filter, true);
          myByFileIoDirection.Write = new YesNoFilter(filter, false);
          break;
      }
    }
  }
}
