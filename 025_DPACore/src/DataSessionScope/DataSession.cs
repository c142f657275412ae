using System;
using System.IO;
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.Assembler;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector;
using DPA.Core.Session;
using DPA.Core.Session.Metadata;
using JetBrains.Collections.Viewable;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.DataSessionScope
{
  /// <summary>
  /// One mediated session: its id, the events its collector streams (fired by whoever reads the
  /// stream), its control events, the file the collector streams into and its statistics, in a
  /// scope of its own that the processors' session scopes take as a parent.
  /// </summary>
  public class DataSession : StandardScope, IDataSession
  {
    private readonly ClrEvents myClrEvents = new ClrEvents();
    private readonly ViewableProperty<bool> myRundownFinished = new ViewableProperty<bool>(false);
    private readonly ViewableProperty<bool> mySessionFinished = new ViewableProperty<bool>(false);

    public DataSession(Lifetime lifetime, MediatorSessionId mediatorSessionId, FileSystemPath storageFolder,
      ISessionMetadata sessionMetadata = null, ICallTree callTree = null) : base(lifetime)
    {
      MediatorSessionId = mediatorSessionId;
      StreamingStorage = new StreamingStorage(lifetime, storageFolder.Combine($"session-{(long)mediatorSessionId}.dpa"));
      SessionMetadata = sessionMetadata;
      CallTree = callTree;
      myClrEvents.RundownFinished.Advise(lifetime, _ => myRundownFinished.Value = true);
      myClrEvents.EventsFinished.Advise(lifetime, _ => mySessionFinished.Value = true);

      Builder.Treat<MediatorSessionId>().AsInstance(mediatorSessionId);
      Builder.Treat<IClrEvents>().AsInstance(myClrEvents);
      Builder.Treat<IDataEventsProvider>().AsInstance(myClrEvents);
      Builder.Treat<IControlEvents>().AsInstance(ControlEventsController);
      Builder.Treat<IStreamingStorage>().AsInstance(StreamingStorage);
      Builder.Treat<ISessionStatistics>().AsInstance(SessionStatistics);
      Builder.Treat<ISessionMetadata>().AsInstance(sessionMetadata);
      Builder.Treat<ICallTree>().AsInstance(callTree);
      Builder.Treat<ISessionMethods>().AsInstance(sessionMetadata?.SessionMethods);
      Builder.Treat<CallstackStatistics>().AsIs().AsSingleton(lifetime);
    }

    public MediatorSessionId MediatorSessionId { get; }
    public IClrEvents ClrEvents => myClrEvents;
    /// <summary>The events as the reader of the collector's stream fires them.</summary>
    public ClrEvents ClrEventsController => myClrEvents;
    public IControlEvents ControlEvents => ControlEventsController;
    public ControlEvents ControlEventsController { get; } = new ControlEvents();
    public IReadonlyProperty<bool> RundownFinished => myRundownFinished;
    public IReadonlyProperty<bool> SessionFinished => mySessionFinished;
    public IStreamingStorage StreamingStorage { get; }
    public ISessionMetadata SessionMetadata { get; }
    public ICallTree CallTree { get; }
    public ISessionStatistics SessionStatistics { get; } = new SessionStatistics();

    /// <summary>The session's events begin to come: its collector reported it started.</summary>
    public void StartSession() => ControlEventsController.SessionStartedController.Value ??= new DataCollector.Dal.SessionStarted(0);

    /// <summary>The session ends before its events do: the processing stops for the reason.</summary>
    public void AbortProcessingAsync(CollectorSessionStopReason errorCode)
    {
      ControlEventsController.StopReasonController.Value = errorCode;
      myClrEvents.EventsFinished.Fire(JetBrains.Core.Unit.Instance);
    }
  }

  /// <summary>A session's statistics: why the processors left it out, when they did.</summary>
  public class SessionStatistics : ISessionStatistics
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<SessionStatistics>();

    public MonitoringFilterReason? MonitoringFilterReason { get; private set; }

    public void MonitoringProcessFiltered(MonitoringFilterReason reason)
    {
      MonitoringFilterReason = reason;
      ourLogger.Verbose($"Monitoring filtered: {reason}");
    }
  }

  /// <summary>The file a session's collector streams into; deleted when the session ends, unless someone took it.</summary>
  public class StreamingStorage : IStreamingStorage
  {
    private bool myOwned;
    private readonly Lazy<FileStream> myFile;

    public StreamingStorage(Lifetime lifetime, FileSystemPath file)
    {
      StorageFilePath = file;
      Directory.CreateDirectory(file.Parent.FullPath);
      myFile = new Lazy<FileStream>(() => new FileStream(file.FullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete));
      lifetime.OnTermination(() =>
      {
        if (myFile.IsValueCreated) myFile.Value.Dispose();
        if (!myOwned && File.Exists(file.FullPath)) File.Delete(file.FullPath);
      });
    }

    public FileSystemPath StorageFilePath { get; }

    public Microsoft.Win32.SafeHandles.SafeFileHandle StorageFileHandle => myFile.Value.SafeFileHandle;

    /// <summary>Keeps the file open for reading while the lifetime lasts, so no one can delete it meanwhile.</summary>
    public void LockSession(Lifetime lifetime)
    {
      if (!File.Exists(StorageFilePath.FullPath)) return;
      lifetime.AddDispose(new FileStream(StorageFilePath.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
    }

    public void TakeSnapshotFileOwnership() => myOwned = true;
  }
}
