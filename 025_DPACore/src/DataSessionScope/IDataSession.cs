/*
 * Describes one profiling data session: its mediator id, CLR and control events, streaming
 * storage, metadata, call tree and statistics, with two read-only completion flags. StartSession
 * begins the session and AbortProcessingAsync stops processing with a collector stop reason.
 */
using DPA.Core.Assembler;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector;
using DPA.Core.Model;
using DPA.Core.Session;
using DPA.Core.Session.Metadata;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;

namespace DPA.Core.DataSessionScope;

public interface IDataSession
{
  MediatorSessionId MediatorSessionId { get; }
  IClrEvents ClrEvents { get; }

  IControlEvents ControlEvents { get; }
  /// <summary>
  /// Exposes the concrete ControlEvents type next to the interface-typed view above.
  /// </summary>
  ControlEvents ControlEventsController { get; }
  IReadonlyProperty<bool> RundownFinished { get; }
  IReadonlyProperty<bool> SessionFinished { get; }
  IStreamingStorage StreamingStorage { get; }
  ISessionMetadata SessionMetadata { get; }
  ICallTree CallTree { get; }
  ISessionStatistics SessionStatistics { get; }
  void StartSession();
  void AbortProcessingAsync(CollectorSessionStopReason errorCode);
  BeatyBit.Armature.Core.Builder Builder { get; }
}
