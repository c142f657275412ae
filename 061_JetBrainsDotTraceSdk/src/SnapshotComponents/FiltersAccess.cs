/*
 * Visits the snapshot's instantiated filters and records each one by Id, along with the name of
 * the visitor method that received it. Each visitor method first calls a virtual Process hook and
 * then Handle. The hooks are empty here, so this class exposes only empty radio groups and null
 * enum filters; a subclass fills these by overriding the hooks. All of this runs inside the
 * constructor, which then checks the thread-state group, creates a temporary text file and calls
 * LogFilters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using JetBrains.Application.Parts;
using JetBrains.Common.Timeline.EventLog.Interface;
using JetBrains.Common.Util;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Filters;
using JetBrains.DotTrace.Features.Filtration;
using JetBrains.DotTrace.Features.Filtration.InstantiatedFilters;
using JetBrains.DotTrace.Features.Timeline.Filtration.FilterDefinitions;
using JetBrains.DotTrace.Sdk.SnapshotScope;
using JetBrains.DotTrace.Sdk.SnapshotScope.Filters;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.Util;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents
{
  [SnapshotComponent]
  public class FiltersAccess : IInstantiatedFilterVisitor, IProfileFilters
  {
    /// <summary>
    /// The groups start empty and are filled during the constructor's visit by subclass hooks. They
    /// are protected so that subclasses can assign their members.
    /// </summary>
    protected readonly ByEventFiltersRadioGroup myByEvent = new ByEventFiltersRadioGroup();
    protected readonly ByThreadStateRadioGroup myByThreadState = new ByThreadStateRadioGroup();
    protected readonly ByFileIoDirectionRadioGroup myByFileIoDirection = new ByFileIoDirectionRadioGroup();
    private readonly StreamWriter myLogWriter;
    /// <summary>
    /// Maps each filter Id to its visitor method name and the filter. Add throws if two visited
    /// filters share an Id.
    /// </summary>
    private readonly Dictionary<FilterId, Tuple<string, IInstantiatedFilter>> myFilters = new Dictionary<FilterId, Tuple<string, IInstantiatedFilter>>();
    private readonly FileSystemPath myLogFile;
    private readonly AttributedInputs myInputs;

    /// <summary>
    /// The order matters: the visit fills the groups, validation runs on the filled thread-state
    /// group, and logging reads myFilters. A null container skips the visit and leaves every filter
    /// unset.
    /// </summary>
    public FiltersAccess(IDataContainer<Features.Filtration.InstantiatedFilters.InstantiatedFilters> filters, AttributedInputs inputs)
    {
      myInputs = inputs;

      filters?.Data.Visit(this);

      // If validation fails, ByThreadState returns null from then on, so callers must check it.
      if (!myByThreadState.Validate())
      {
        myByThreadState = null;
      }

      // Creates a temporary file with a .txt extension; LogFilters opens this path.
      myLogFile = FileSystemDefinition.CreateTemporaryFile(null, ".txt");

      LogFilters();
    }

    public IByEventFilterRadioGroup ByEvent => myByEvent;

    public IByThreadStateRadioGroup ByThreadState => myByThreadState;
    public IByFileIoDirectionRadioGroup ByFileIoDirection => myByFileIoDirection;

    /// <summary>
    /// Set only by subclass hooks; stays null when no visited filter matched.
    /// </summary>
    public IEnumFilter BySubsystem { get; protected set; }
    public IEnumFilter ByThread { get; protected set; }
    public IEnumFilter ByFileIoFileName { get; protected set; }
    public IEnumFilter ByGcType { get; protected set; }
    public IEnumFilter ByGcGen { get; protected set; }
    public IEnumFilter ByGcHeap { get; protected set; }
    public IEnumFilter ByAllocatedType { get; protected set; }
    public IEnumFilter ByActivatingThread { get; protected set; }
    public IEnumFilter ByCpuCore { get; protected set; }

    /// <summary>
    /// Every visitor method follows the same order: the kind-specific hook (if any) runs before
    /// Handle records the filter.
    /// </summary>
    public void EnumFilter<TKey, TPayload>(IInstantiatedEnumFilter<TKey, TPayload> modelFilter)
      where TPayload : struct, ICallTreePayload<TPayload>
    {
      ProcessEnumFilter(modelFilter, myInputs);
      Handle(modelFilter);
    }

    public void RadioGroupFilter<TKey, TPayload>(IInstantiatedRadioGroupFilter<TKey, TPayload> modelFilter)
      where TPayload : struct, ICallTreePayload<TPayload>
    {
      Handle(modelFilter);
    }

    public void CallTreeFilter<TPayload>(InstantiatedCallTreeFilter<TPayload> modelFilter)
      where TPayload : struct, ICallTreePayload<TPayload>
    {
      Handle(modelFilter);
    }

    public void ToggleFilter<TPayload>(IInstantiatedToggleFilter<TPayload> modelFilter)
      where TPayload : struct, ICallTreePayload<TPayload>
    {
      Handle(modelFilter);
    }

    public void RadioButtonFilter<TPayload>(IInstantiatedRadioButtonFilter<TPayload> modelFilter)
      where TPayload : struct, ICallTreePayload<TPayload>
    {
      ProcessRadioButtonFilter(modelFilter, myInputs);
      Handle(modelFilter);
    }

    public void YesNoFilter<TPayload>(IInstantiatedYesNoFilter<TPayload> modelFilter)
      where TPayload : struct, ICallTreePayload<TPayload>
    {
      ProcessYesNoFilter(modelFilter, myInputs);
      Handle(modelFilter);
    }

    public void ClearableFilter(IInstantiatedClearableFilter modelFilter)
    {
      Handle(modelFilter);
    }

    /// <summary>
    /// The compiler fills caller with the calling method's name, for example "EnumFilter". This
    /// name becomes the log's "Source method" line.
    /// </summary>
    private void Handle(IInstantiatedFilter filter, [CallerMemberName] string caller = null)
    {
      myFilters.Add(filter.Id, Tuple.Create(caller, filter));
    }

    /// <summary>
    /// The base hooks do nothing; overrides map visited filters onto the public properties and
    /// groups.
    /// </summary>
    protected virtual void ProcessEnumFilter<TKey, TPayload>(IInstantiatedEnumFilter<TKey, TPayload> modelFilter, AttributedInputs inputs)
      where TPayload : struct, ICallTreePayload<TPayload>
    {
    }

    protected virtual void ProcessRadioButtonFilter<TPayload>(IInstantiatedRadioButtonFilter<TPayload> modelFilter, AttributedInputs inputs) where TPayload : struct, ICallTreePayload<TPayload>
    {
    }

    protected virtual void ProcessYesNoFilter<TPayload>(IInstantiatedYesNoFilter<TPayload> modelFilter, AttributedInputs inputs) where TPayload : struct, ICallTreePayload<TPayload>
    {
    }

    /// <summary>
    /// Writes one block per recorded filter: its source method, types, Id details, parent, expander
    /// key and current filtered values. Nothing is written unless a writer is present.
    /// </summary>
    private void LogFilters()
    {
      if (myLogWriter == null) return;

      foreach (var (caller, filter) in myFilters.Values)
      {
        myLogWriter.WriteLine($"Source method: {caller}");
        myLogWriter.WriteLine($"Filter FQN: {filter.GetType()}");
        myLogWriter.WriteLine($"Filter.Id: Id={filter.Id}; FQN={filter.Id.GetType()}");
        myLogWriter.WriteLine($"  Id.RadioGroupId: {filter.Id.RadioGroupId}");
        // Only ToggleFilterId and EventPropertyFilterId get an extra detail line; any other Id
        // prints a placeholder.
        switch (filter.Id)
        {
          case ToggleFilterId toggleFilterId:
            myLogWriter.WriteLine($"  ToggleFilterId.EventTypeUId.EventId: {toggleFilterId.EventTypeUId.EventId}");
            break;
          case EventPropertyFilterId eventPropertyFilterId:
            myLogWriter.WriteLine($"  EventPropertyFilterId.PropertyId: {eventPropertyFilterId.PropertyId}");
            break;
          default:
            myLogWriter.WriteLine("  dunno");
            break;
        }

        myLogWriter.WriteLine($"Parent: {filter.ParentFilterId}");
        myLogWriter.WriteLine($"ExpanderKey: {filter.ExpanderKey}");
        myLogWriter.WriteLine("Filtered values");
        // The transient lifetime bounds the sink used to read FilteredValues once and is disposed
        // after each filter.
        using (var lifetime = new TransientLifetime("LogFilters"))
        {
          // A filter without FilteredValues, or a sink with no value, lists no entries.
          var values = filter.FilteredValues?.ToSink(lifetime).Value;
          if (values != null)
          {
            foreach (var f in values)
            {
              myLogWriter.WriteLine($"  {f.PresentableValue}");
            }
          }

          myLogWriter.WriteLine($"---------------------------------------");
          myLogWriter.WriteLine();
        }
      }

      // Flushing first sends buffered text to the writer's stream before the file is handed to the
      // shell's default handler.
      myLogWriter.Flush();
      System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(myLogFile.FullPath) { UseShellExecute = true });
    }
  }
}
