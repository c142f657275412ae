using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model.Id;

namespace DPA.Core.Model
{
  /// <summary>A loaded module, by its file name.</summary>
  public class Module
  {
    public Module(ModuleId id, string name)
    {
      Id = id;
      Name = name;
    }

    public ModuleId Id { get; }
    public string Name { get; }
    public override string ToString() => Name;
  }

  /// <summary>The parts of a method's name: its namespace and type, its own name and its signature.</summary>
  public sealed record MethodNameParts(string NamespaceAndType, string Name, string EtwSignature)
  {
    public string NamespaceAndTypeAndName => NamespaceAndType + "." + Name;

    /// <summary>The name with the signature, which tells overloads apart.</summary>
    public string Fqn => NamespaceAndTypeAndName + EtwSignature;

    /// <summary>The type without its namespace, the name and the signature.</summary>
    public string TypeAndNameAndSignature => NamespaceAndType.Substring(NamespaceAndType.LastIndexOf('.') + 1) + "." + Name + EtwSignature;

    public override string ToString() => Fqn;
  }

  /// <summary>
  /// A method of a module. A method the compiler generated inside another one (a lambda, an async
  /// state machine) names that one as its owner.
  /// </summary>
  public class Method
  {
    public static readonly IEqualityComparer<Method> ByMethodIdComparer = new IdComparer();

    /// <summary>A method of the module that is not stored: its id is empty.</summary>
    public Method(Module module, MethodNameParts nameParts) : this(MethodId.Empty, nameParts, null, module)
    {
    }

    public Method(MethodId id, MethodNameParts nameParts, Method ownerMethod, Module module)
    {
      Id = id;
      NameParts = nameParts;
      OwnerMethod = ownerMethod;
      Module = module;
    }

    public MethodId Id { get; }
    public MethodNameParts NameParts { get; }
    public Method OwnerMethod { get; }
    public Module Module { get; }

    /// <summary>For an async method's state machine, the method that declared it, once it is known.</summary>
    public Method AsyncDeclarationMethod { get; set; }

    public override string ToString() => NameParts.ToString();

    private sealed class IdComparer : IEqualityComparer<Method>
    {
      public bool Equals(Method x, Method y) => ReferenceEquals(x, y) || x != null && y != null && x.Id == y.Id;
      public int GetHashCode(Method obj) => obj.Id.GetHashCode();
    }
  }

  /// <summary>A source document, with the checksum that tells its version.</summary>
  public class Document
  {
    public Document(DocumentId id, string url, Guid checksumAlgorithmId, byte[] checksum)
    {
      Id = id;
      Url = url;
      ChecksumAlgorithmId = checksumAlgorithmId;
      Checksum = checksum;
    }

    public DocumentId Id { get; }
    public string Url { get; }
    public Guid ChecksumAlgorithmId { get; }
    public byte[] Checksum { get; }
  }

  /// <summary>The place in a source document that a stretch of a method's code was compiled from.</summary>
  public class SequencePoint
  {
    public SequencePoint(SequencePointId id, Document document, DocumentPosition position)
    {
      Id = id;
      Document = document;
      Position = position;
    }

    public SequencePointId Id { get; }
    public Document Document { get; }
    public DocumentPosition Position { get; }
  }

  /// <summary>
  /// A frame of a stack trace. A frame with a sequence point has its source in the solution: it is
  /// user code.
  /// </summary>
  public class StackFrame
  {
    public StackFrame(StackFrameId id, Method method, SequencePoint sequencePoint, int ilOffset)
    {
      Id = id;
      Method = method;
      SequencePoint = sequencePoint;
      IlOffset = ilOffset;
    }

    public StackFrameId Id { get; }
    public Method Method { get; }
    public SequencePoint SequencePoint { get; }
    public int IlOffset { get; }
    public bool IsUserCode => SequencePoint != null;

    /// <summary>The method as the user wrote it: the one that declared it, for an async method's state machine.</summary>
    public Method UserMethod => Method?.AsyncDeclarationMethod ?? Method;

    public override string ToString() => $"{Method}+{IlOffset}";
  }

  /// <summary>A stack trace, innermost frame first; a frame that could not be resolved is null.</summary>
  public class StackTrace
  {
    /// <summary>A stack trace that is not stored: its id is empty.</summary>
    public StackTrace(StackFrame[] stackFrames) : this(StackTraceId.Empty, stackFrames)
    {
    }

    public StackTrace(StackTraceId id, StackFrame[] stackFrames)
    {
      Id = id;
      StackFrames = stackFrames ?? throw new ArgumentNullException(nameof(stackFrames));
    }

    public StackTraceId Id { get; }
    public StackFrame[] StackFrames { get; }
    public StackFrame FirstUserFrame => StackFrames.FirstOrDefault(frame => frame != null && frame.IsUserCode);

    public override string ToString() => string.Join(" <- ", StackFrames.Select(frame => frame?.ToString() ?? "?"));
  }

  /// <summary>A profiled process run: its name, its path and when it started.</summary>
  public class SessionInfo
  {
    public SessionInfo(SessionId id, string processName, string processPath, DateTime startTimestamp)
    {
      Id = id;
      ProcessName = processName;
      ProcessPath = processPath;
      StartTimestamp = startTimestamp;
    }

    public SessionId Id { get; }
    public string ProcessName { get; }
    public string ProcessPath { get; }
    public DateTime StartTimestamp { get; }
  }

  /// <summary>One time an issue was seen: in which session, and how much (bytes, count or time) it took.</summary>
  public class Occurrence
  {
    public Occurrence(OccurrenceId id, long totalAmount, SessionInfo sessionInfo)
    {
      Id = id;
      TotalAmount = totalAmount;
      SessionInfo = sessionInfo;
    }

    /// <summary>Empty until the occurrence is stored.</summary>
    public OccurrenceId Id { get; set; }
    public long TotalAmount { get; }
    public SessionInfo SessionInfo { get; }
  }

  /// <summary>An occurrence with what its kind of issue measures besides the amount.</summary>
  public class Occurrence<TPayload> : Occurrence
  {
    public Occurrence(OccurrenceId id, long totalAmount, SessionInfo sessionInfo, TPayload payload)
      : base(id, totalAmount, sessionInfo)
    {
      Payload = payload;
    }

    public TPayload Payload { get; }
  }

  /// <summary>
  /// A problem found in the code: what kind, where (its stack trace) and its occurrences, the last
  /// one and the one with the largest amount.
  /// </summary>
  public class Issue
  {
    public Issue(IssueId issueId, IssueType type, string allocatedTypeName, Occurrence lastOccurrence,
      Occurrence maxPayloadOccurrence, StackTrace stackTrace)
    {
      IssueId = issueId;
      Type = type;
      AllocatedTypeName = allocatedTypeName;
      LastOccurrence = lastOccurrence;
      MaxPayloadOccurrence = maxPayloadOccurrence;
      StackTrace = stackTrace;
    }

    public IssueId IssueId { get; }
    public IssueType Type { get; }

    /// <summary>The type an allocation issue allocates; null for other kinds.</summary>
    public string AllocatedTypeName { get; }
    public Occurrence LastOccurrence { get; }
    public Occurrence MaxPayloadOccurrence { get; }
    public StackTrace StackTrace { get; }

    /// <summary>Null until the issue was sorted into the excluded or the shown ones.</summary>
    public bool? IsExcluded { get; set; }

    public override string ToString() => $"{Type} #{IssueId}";
  }

  /// <summary>An issue with what its kind records: the payload of the issue and of its occurrences.</summary>
  public class Issue<TIssuePayload, TOccurrencePayload> : Issue
  {
    public Issue(IssueId issueId, IssueType type, TIssuePayload payload, Occurrence<TOccurrencePayload> lastOccurrence,
      Occurrence<TOccurrencePayload> maxPayloadOccurrence, StackTrace stackTrace)
      : base(issueId, type, (payload as Issues.AllocationIssuePayload)?.AllocatedTypeName, lastOccurrence, maxPayloadOccurrence, stackTrace)
    {
      Payload = payload;
    }

    public TIssuePayload Payload { get; }
    public new Occurrence<TOccurrencePayload> LastOccurrence => (Occurrence<TOccurrencePayload>)base.LastOccurrence;
    public new Occurrence<TOccurrencePayload> MaxPayloadOccurrence => (Occurrence<TOccurrencePayload>)base.MaxPayloadOccurrence;
  }
}
