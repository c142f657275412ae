using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DPA.Core.ControllerScope;
using DPA.Core.Session;
using DPA.Core.Session.Impl;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.DotTrace.DalInterface.Timeline;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using ProfilerSessionEventId = JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider.EventId;

namespace DPA.Core.DataSessionScope;

/// <summary>
/// Reads a session's streaming file while its collector writes it, into the session's events: the
/// rundown first, then the events of the runtime's sections in time order. The events end when the
/// collector's session stops, or when the process ended and the collector wrote nothing more for a
/// while (no collector attached to it, or it was cut off).
/// </summary>
public class SessionEventsReader
{
  private static readonly ILogger ourLogger = Logger.GetLogger<SessionEventsReader>();
  private static readonly TimeSpan ourIdleInterval = TimeSpan.FromMilliseconds(50);
  private static readonly TimeSpan ourGraceAfterExit = TimeSpan.FromSeconds(2);
  private const int EventsPerRound = 1000;

  private readonly DataSession mySession;
  private readonly Lifetime myProcessLifetime;

  public SessionEventsReader(DataSession session, Lifetime processLifetime)
  {
    mySession = session;
    myProcessLifetime = processLifetime;
  }

  public Task Start(Lifetime lifetime) => Task.Factory.StartNew(() =>
  {
    try
    {
      Read(lifetime);
    }
    catch (Exception e)
    {
      ourLogger.Error(e, $"Session {mySession.MediatorSessionId}: the reading of its events stopped");
    }
    finally
    {
      if (lifetime.IsAlive) mySession.ClrEventsController.EventsFinished.Fire(JetBrains.Core.Unit.Instance);
    }
  }, TaskCreationOptions.LongRunning);

  private void Read(Lifetime lifetime)
  {
    var file = mySession.StreamingStorage.StorageFilePath;
    var exited = default(DateTime?);
    bool ExitedLongAgo()
    {
      if (myProcessLifetime.IsAlive) return false;
      exited ??= DateTime.Now;
      return DateTime.Now - exited > ourGraceAfterExit;
    }

    // The collector first writes its sections, its own one (the session's) the first.
    var sections = new StreamingSections(file);
    using var dataAccess = lifetime.CreateNested();
    while (true)
    {
      if (!lifetime.IsAlive || ExitedLongAgo()) return;
      if (new FileInfo(file.FullPath) is { Exists: true, Length: > 4 }) break;
      Thread.Sleep(ourIdleInterval);
    }
    sections.AttachStreaming(dataAccess.Lifetime);
    var types = new HashSet<TimelineSectionTypes>();
    sections.LoadSections(section =>
    {
      var type = StreamingSections.TypeOf(section, dataAccess.Lifetime);
      types.Add(type);
      mySession.Builder.Treat<IMemoryMappedSection>(type).AsInstance(section);
    });
    mySession.Builder.Treat<IStreamingSections>().AsInstance(sections);
    ourLogger.Verbose($"Session {mySession.MediatorSessionId}: reading the sections {string.Join(", ", types)}");

    var rundown = types.Contains(TimelineSectionTypes.SdrClr) ? mySession.Builder.Build<DotNetRundownProcessor>() : null;
    var processors = new List<IEventsProcessor>();
    if (types.Contains(TimelineSectionTypes.CustomAllocateSectionTypeDotNetRuntime)) processors.Add(mySession.Builder.Build<DotNetRuntimeProcessor>());
    var service = sections.GetServiceSectionReader();
    if (rundown == null) mySession.ClrEventsController.RundownFinished.Fire(JetBrains.Core.Unit.Instance);

    var stopped = false;
    while (lifetime.IsAlive)
    {
      // What the collector wrote before it stopped is read to its end.
      var stoppedBefore = stopped;
      var read = false;
      if (rundown != null)
      {
        var status = rundown.ReadEvents(CancellationToken.None);
        read = status == SectionReadStatus.MoreEvents;
        if (status == SectionReadStatus.Finished)
        {
          rundown = null;
          mySession.ClrEventsController.RundownFinished.Fire(JetBrains.Core.Unit.Instance);
        }
      }
      else
      {
        for (var i = 0; i < EventsPerRound && ReadEarliest(processors); i++) read = true;
      }

      while (service.TryReadNextEvent())
        if (service.Buffer.EventId is ProfilerSessionEventId.SessionStop or ProfilerSessionEventId.SessionStop_6V1) stopped = true;

      if (read) continue;
      if (stoppedBefore || ExitedLongAgo()) return;
      Thread.Sleep(ourIdleInterval);
    }
  }

  /// <summary>Handles the earliest of the events that the processors hold; false when none holds one.</summary>
  private static bool ReadEarliest(List<IEventsProcessor> processors)
  {
    IEventsProcessor earliest = null;
    var earliestTimestamp = ulong.MaxValue;
    foreach (var processor in processors)
      if (processor.TryGetCurrentEventTimestamp(out var timestamp) && timestamp < earliestTimestamp)
      {
        earliest = processor;
        earliestTimestamp = timestamp;
      }
    earliest?.ProcessEvent();
    return earliest != null;
  }
}
