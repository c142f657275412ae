using System;
using DPA.Core.Model;
using DPA.Core.Model.Id;

namespace DPA.Core.Storage.Dal
{
  // The stored records as the protocol hands them to the IDE: each refers to the others (and to
  // strings) by id, and the IDE keeps them in maps by id.

  public sealed record DalStackTrace(StackFrameId[] StackFrames);

  public sealed record DalStackFrame(MethodId MethodId, SequencePointId SequencePointId, int IlOffset);

  public sealed record DalMethod(MethodNamePartsId NamePartsId, MethodId OwnerMethodId, ModuleId ModuleId);

  public sealed record DalMethodNameParts(StringId NamespaceAndType, StringId Name, StringId EtwSignature);

  public sealed record DalModule(StringId NameId);

  public sealed record DalSequencePoint(DocumentId DocumentId, DocumentPosition DocumentPosition);

  public sealed record DalDocument(StringId Url, Guid ChecksumAlgorithmId, byte[] Checksum);

  public sealed record DalSessionInfo(StringId ProcessName, StringId ProcessPath, DateTime StartTimestamp);
}
