/*
 * Gives access to a session's streamed section data: attaching streaming under a lifetime, loading
 * memory-mapped sections through a callback, and typed readers for call tree nodes, managed
 * functions, modules and sequence points. SectionsLoaded is a read-only flag to observe, and
 * FlushStatistics writes into a statistics value that the caller provides.
 */
using System;
using DPA.Core.DataCollector.Dal.V2;
using JetBrains.Collections.Viewable;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.DotTrace.Dal.Timeline.NewMetadata.Readers.ETW.Managed.Function;
using JetBrains.DotTrace.Dal.Timeline.NewMetadata.Readers.ETW.Managed.Module;
using JetBrains.Lifetimes;
using ProfilerSessionDataProvider = DPA.Core.DataCollector.Dal.V2.ProfilerSessionDataProvider;

namespace DPA.Core.Session;

public interface IStreamingSections
{
  void AttachStreaming(Lifetime dataAccessLifetime);

  void LoadSections(Action<IMemoryMappedSection> processors);
  /// <summary>
  /// The reader pairs the one-event buffer with the Parser of the provider, and the alias above
  /// pins that provider to the V2 namespace.
  /// </summary>
  OptionalSectionParserStreamReader<ProfilerSessionDataProvider.OneEventBuffer, ProfilerSessionDataProvider.Parser> GetServiceSectionReader();

  IReadonlyProperty<bool> SectionsLoaded { get; }
  CachedUnalignedStructStreamingSection<CallTreeNode> UnresolvedCallTreeReader { get; }
  IStreamingSectionEnumerator<ETWManagedFunction> ETWManagedFunctionReader { get; }
  IStreamingSectionEnumerator<ETWManagedFunctionResolveData> ETWManagedFunctionResolveDataReader { get; }
  IStreamingSectionEnumerator<ETWManagedFunctionData> ETWManagedFunctionDataReader { get; }
  IStreamingSectionEnumerator<ETWUnorderedManagedModule> ETWUnorderedManagedModuleReader { get; }
  ETWManagedModuleDataSection ETWModuleDataReader { get; }
  EventPipeWeakSequencePointsReader EventPipeWeakSequencePointsReader { get; }

  /// <summary>
  /// Because the argument is passed by ref, the implementation updates the caller's variable in
  /// place.
  /// </summary>
  void FlushStatistics(ref SessionDataStatistics statistics);
}
