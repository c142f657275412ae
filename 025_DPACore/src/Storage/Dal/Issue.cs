using System.Runtime.InteropServices;
using DPA.Core.Model;
using DPA.Core.Model.Id;

namespace DPA.Core.Storage.Dal
{
  /// <summary>
  /// Explicit layout with a fixed Size: the offsets below must stay in step with Size, which is 40
  /// bytes here (28 + 4 + 8).
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct Issue
  {
    public const int Size = 40;

    [FieldOffset(0)]
    public readonly IssueType Type;
    [FieldOffset(4)]
    public readonly OccurrenceId LastOccurrenceId;
    [FieldOffset(12)]
    public readonly OccurrenceId MaxPayloadOccurrenceId;
    [FieldOffset(20)]
    public readonly StackTraceId StacktraceId;
    /// <summary>
    /// The hash takes 4 bytes and the type name id 8, so changing the width of either type means
    /// moving the offsets and changing Size.
    /// </summary>
    [FieldOffset(28)]
    public readonly IssueMatcherHash IssueMatcherHash;
    [FieldOffset(32)]
    public readonly StringId TypeName;

    public Issue(IssueType type, OccurrenceId lastOccurrenceId, OccurrenceId maxPayloadOccurrenceId, StackTraceId stacktraceId, IssueMatcherHash issueMatcherHash, StringId typeName)
    {
      Type = type;
      LastOccurrenceId = lastOccurrenceId;
      MaxPayloadOccurrenceId = maxPayloadOccurrenceId;
      StacktraceId = stacktraceId;
      IssueMatcherHash = issueMatcherHash;
      TypeName = typeName;
    }
  }
}
