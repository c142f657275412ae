/*
 * Copies a domain issue and everything it refers to into the protocol's id-keyed maps, then
 * returns an IssueInfo that points at those maps by id. PersistIssue is the entry point. It
 * persists the stack trace, which pulls in frames, then methods with their owner chains and
 * modules, then sequence points with their documents. It also persists both occurrences, which
 * store sessions in the processing scope and not the solution. Every step checks ContainsKey
 * first, so an entity that is already present is neither rebuilt nor overwritten. Strings go
 * through PersistString and end up both in storage and in the solution's string map.
 */
using System;
using System.Linq;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Storage;
using DPA.Core.Storage.Dal;
using DPA.Core.Util.Tasks;
using Method = DPA.Core.Model.Method;
using StackFrame = DPA.Core.Model.StackFrame;
using StackTrace = DPA.Core.Model.StackTrace;

namespace JetBrains.DPA.Protocol.Core
{
  /// <summary>
  /// Hands issues to the IDE: the strings, stack traces, frames, methods, modules, sequence points,
  /// documents and sessions an issue refers to go into the solution's and the processing scope's
  /// maps by their stored ids (each once), and the issue itself becomes an IssueInfo that refers to
  /// them.
  /// </summary>
  public class ProtocolPersistence
  {
    /// <summary>
    /// Receives strings, stack traces, frames, methods, modules, method name parts, sequence points
    /// and documents.
    /// </summary>
    private readonly DpaProtocolSolution mySolution;
    /// <summary>
    /// Receives only session infos, so sessions are kept per processing scope.
    /// </summary>
    private readonly DpaProtocolProcessingScope myScope;
    private readonly IStringStorage myStrings;

    public ProtocolPersistence(DpaProtocolSolution solution, DpaProtocolProcessingScope scope, IStringStorage strings, ITaskScheduler scheduler)
    {
      mySolution = solution;
      myScope = scope;
      myStrings = strings;
    }

    /// <summary>
    /// Returns the storage's id for the value. The solution map gets an entry only for a non-empty
    /// id it does not yet hold, so an existing entry is never replaced.
    /// </summary>
    public StringId PersistString(string value)
    {
      var persisted = myStrings.PersistString(value);
      if (!persisted.Id.IsEmpty && !mySolution.Strings.ContainsKey(persisted.Id))
        mySolution.Strings[persisted.Id] = value;
      return persisted.Id;
    }

    /// <summary>
    /// The two delegates convert the issue-level and occurrence-level payloads into their stored
    /// forms. Both occurrences may be null and then stay null in the IssueInfo.
    /// </summary>
    public IssueInfo<TDalIssuePayload, TDalOccurrencePayload> PersistIssue<TIssuePayload, TOccurrencePayload, TDalIssuePayload, TDalOccurrencePayload>(
      Issue<TIssuePayload, TOccurrencePayload> issue,
      Func<TOccurrencePayload, TDalOccurrencePayload> occurrencePayload,
      Func<TIssuePayload, TDalIssuePayload> issuePayload)
    {
      var stackTraceId = PersistStackTrace(issue.StackTrace);
      return new IssueInfo<TDalIssuePayload, TDalOccurrencePayload>(issue.IssueId, stackTraceId, issuePayload(issue.Payload),
        PersistOccurrence(issue.LastOccurrence, occurrencePayload), PersistOccurrence(issue.MaxPayloadOccurrence, occurrencePayload));
    }

    /// <summary>
    /// Returns null for a null occurrence. An occurrence with no session is stored with
    /// SessionId.Empty. A session is added to the scope map the first time its id is seen.
    /// </summary>
    private OccurrenceInfo<TDal> PersistOccurrence<TPayload, TDal>(Occurrence<TPayload> occurrence, Func<TPayload, TDal> payload)
    {
      if (occurrence == null) return null;
      var session = occurrence.SessionInfo;
      if (session != null && !myScope.SessionInfos.ContainsKey(session.Id))
        myScope.SessionInfos[session.Id] = new DalSessionInfo(PersistString(session.ProcessName), PersistString(session.ProcessPath), session.StartTimestamp);
      return new OccurrenceInfo<TDal>(session?.Id ?? SessionId.Empty, occurrence.TotalAmount, payload(occurrence.Payload));
    }

    /// <summary>
    /// Returns StackTraceId.Empty for a null trace. Frames are persisted before the trace entry so
    /// that the ids it lists already resolve. A null frame keeps its position as
    /// StackFrameId.Empty, so frames [A, null, B] are stored as [A.Id, Empty, B.Id].
    /// </summary>
    private StackTraceId PersistStackTrace(StackTrace stackTrace)
    {
      if (stackTrace == null) return StackTraceId.Empty;
      if (!mySolution.StackTraces.ContainsKey(stackTrace.Id))
      {
        foreach (var frame in stackTrace.StackFrames.Where(frame => frame != null))
          PersistFrame(frame);
        mySolution.StackTraces[stackTrace.Id] = new DalStackTrace(stackTrace.StackFrames.Select(frame => frame?.Id ?? StackFrameId.Empty).ToArray());
      }
      return stackTrace.Id;
    }

    /// <summary>
    /// Does nothing if the frame is already stored. Otherwise it persists the method, then the
    /// sequence point together with its document, and only then the frame. A missing method or
    /// sequence point is recorded as an Empty id.
    /// </summary>
    private void PersistFrame(StackFrame frame)
    {
      if (mySolution.StackFrames.ContainsKey(frame.Id)) return;
      PersistMethod(frame.Method);
      var sequencePoint = frame.SequencePoint;
      if (sequencePoint != null && !mySolution.SequencePoints.ContainsKey(sequencePoint.Id))
      {
        var document = sequencePoint.Document;
        if (document != null && !mySolution.Documents.ContainsKey(document.Id))
          mySolution.Documents[document.Id] = new DalDocument(PersistString(document.Url), document.ChecksumAlgorithmId, document.Checksum);
        mySolution.SequencePoints[sequencePoint.Id] = new DalSequencePoint(document?.Id ?? DocumentId.Empty, sequencePoint.Position);
      }
      mySolution.StackFrames[frame.Id] = new DalStackFrame(frame.Method?.Id ?? MethodId.Empty, sequencePoint?.Id ?? SequencePointId.Empty, frame.IlOffset);
    }

    /// <summary>
    /// Recurses up the OwnerMethod chain first, so each owner is stored before the method that
    /// names it. The recursion stops at null or at a method already in the map.
    /// </summary>
    private void PersistMethod(Method method)
    {
      if (method == null || mySolution.Methods.ContainsKey(method.Id)) return;
      PersistMethod(method.OwnerMethod);
      var module = method.Module;
      if (module != null && !mySolution.Modules.ContainsKey(module.Id))
        mySolution.Modules[module.Id] = new DalModule(PersistString(module.Name));
      var parts = method.NameParts;
      // The name-parts entry reuses the method id's numeric value as its key, so one method maps
      // to exactly one name-parts entry.
      var partsId = new MethodNamePartsId(method.Id.Value);
      mySolution.MethodNameParts[partsId] = new DalMethodNameParts(PersistString(parts.NamespaceAndType), PersistString(parts.Name), PersistString(parts.EtwSignature));
      mySolution.Methods[method.Id] = new DalMethod(partsId, method.OwnerMethod?.Id ?? MethodId.Empty, module?.Id ?? ModuleId.Empty);
    }
  }
}
