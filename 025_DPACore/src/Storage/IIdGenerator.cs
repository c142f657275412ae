using DPA.Core.Model.Id;

namespace DPA.Core.Storage
{
  /// <summary>
  /// Hands out the identifiers of stored entities, each kind counting on its own.
  /// </summary>
  public interface IIdGenerator
  {
    StringId NextStringId();
    ModuleId NextModuleId();
    MethodId NextMethodId();
    DocumentId NextDocumentId();
    MethodNamePartsId NextMethodNamePartsId();
    SequencePointId NextSequencePointId();
    SessionId NextSessionId();
    StackFrameId NextStackFrameId();
    StackTraceId NextStackTraceId();
    OccurrenceId NextSuspicionId();
    IssueId NextIssueId();
    ModuleInstanceId NextModuleInstanceId();
    MethodInstanceId NextMethodInstanceId();
  }
}
