/*
 * Opens a session's streaming file as memory-mapped storage and keeps the sections found in it.
 * AttachStreaming must run first: it opens the file for reading for the data-access lifetime.
 * LoadSections then uses that lifetime to map every section, hands each one to the callback and
 * finally raises SectionsLoaded. GetServiceSectionReader picks the profiler session data section
 * by the type read from its header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DPA.Core.DataCollector.Dal.V2;
using DPA.Core.Session;
using JetBrains.Collections.Viewable;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.DotTrace.Dal.Timeline.NewMetadata.Readers.ETW.Managed.Function;
using JetBrains.DotTrace.Dal.Timeline.NewMetadata.Readers.ETW.Managed.Module;
using JetBrains.DotTrace.DalInterface.Timeline;
using JetBrains.Lifetimes;
using JetBrains.Util;
using ProfilerSessionDataProvider = DPA.Core.DataCollector.Dal.V2.ProfilerSessionDataProvider;

namespace DPA.Core.DataSessionScope;

/// <summary>
/// The sections of a session's streaming file, as its collector wrote them so far: each provider's
/// events in a section of its own. The readers of the profiler's metadata sections (functions,
/// modules, call tree) stay null when the collector wrote no such section.
/// </summary>
public class StreamingSections : IStreamingSections
{
  private readonly FileSystemPath myFile;
  private readonly ViewableProperty<bool> mySectionsLoaded = new ViewableProperty<bool>(false);
  private readonly List<IMemoryMappedSection> mySections = new List<IMemoryMappedSection>();
  /// <summary>
  /// Set by AttachStreaming and reused for every section mapped, so the sections stay valid until
  /// this lifetime ends.
  /// </summary>
  private Lifetime myDataAccessLifetime;
  private IMemoryMappedStorage myStorage;

  public StreamingSections(FileSystemPath file) => myFile = file;

  public void AttachStreaming(Lifetime dataAccessLifetime)
  {
    myDataAccessLifetime = dataAccessLifetime;
    myStorage = MemoryMappedStorageFactory.OpenRead(dataAccessLifetime, myFile.FullPath);
  }

  public void LoadSections(Action<IMemoryMappedSection> processors)
  {
    var sections = myStorage.LoadSections(myDataAccessLifetime);
    while (sections.MoveNext())
    {
      var section = sections.Current.CreateSection(myDataAccessLifetime);
      // Each section is kept before the callback sees it, so GetServiceSectionReader can find it
      // later even if the callback ignores it.
      mySections.Add(section);
      processors(section);
    }
    // Set only after the whole file was walked; with no sections at all it still becomes true.
    mySectionsLoaded.Value = true;
  }

  /// <summary>The type of a loaded section.</summary>
  public static TimelineSectionTypes TypeOf(IMemoryMappedSection section, Lifetime lifetime) =>
    (TimelineSectionTypes)System.Runtime.InteropServices.Marshal.ReadInt32(section.LoadHeader(lifetime).DataPtr);

  public OptionalSectionParserStreamReader<ProfilerSessionDataProvider.OneEventBuffer, ProfilerSessionDataProvider.Parser> GetServiceSectionReader() =>
    new(myDataAccessLifetime, mySections.Find(section => TypeOf(section, myDataAccessLifetime) == TimelineSectionTypes.ProfilerSessionData));

  public IReadonlyProperty<bool> SectionsLoaded => mySectionsLoaded;
  public CachedUnalignedStructStreamingSection<CallTreeNode> UnresolvedCallTreeReader => null;
  public IStreamingSectionEnumerator<ETWManagedFunction> ETWManagedFunctionReader => null;
  public IStreamingSectionEnumerator<ETWManagedFunctionResolveData> ETWManagedFunctionResolveDataReader => null;
  public IStreamingSectionEnumerator<ETWManagedFunctionData> ETWManagedFunctionDataReader => null;
  public IStreamingSectionEnumerator<ETWUnorderedManagedModule> ETWUnorderedManagedModuleReader => null;
  public ETWManagedModuleDataSection ETWModuleDataReader => null;
  public EventPipeWeakSequencePointsReader EventPipeWeakSequencePointsReader => null;

  public void FlushStatistics(ref SessionDataStatistics statistics)
  {
  }
}
