/*
 * Session metadata contracts: ISessionMetadata exposes modules and methods and turns runtime stack
 * traces and frames into model ones. ISessionMethods keys per-method data by managed method index.
 * Most lookups follow the Try pattern with an out value, and setters pair with getters for async
 * declarations, IL hashes and persisted methods. The using aliases bind StackTrace to the storage
 * DAL type and the other names to model types.
 */
using DPA.Core.Model.Session;
using DPA.Core.Model;
using DPA.Core.Storage.Dal;
using DPA.Core.Model.Id;
using StackTrace = DPA.Core.Storage.Dal.StackTrace;
using StackFrame = DPA.Core.Model.StackFrame;
using SequencePoint = DPA.Core.Model.SequencePoint;
using Method = DPA.Core.Model.Method;

namespace DPA.Core.Session.Metadata;

public interface ISessionMetadata
{
  ISessionModules SessionModules { get; }
  ISessionMethods SessionMethods { get; }

  StackTrace GetComparisionStackTrace(RuntimeStackTrace runtimeStacktrace);

  //this stackFrame is only valid for comparison, not for file navigation
  StackFrame GetNonPersistedStackFrame(RuntimeStackFrame runtimeFrame);
}

public interface ISessionMethods
{
  bool TryGetILToNativeMap(int managedMethodIndex, out ILToNativeMap iLToNativeMap);
  MetadataMethod GetMetadataMethod(int managedMethodIndex);

  bool TryGetSequencePoints( int managedMethodIndex, out SequencePoint[] sequencePoints );
  /// <summary>
  /// Maps a module version id and a metadata token back to a managed method index.
  /// </summary>
  bool TryGetMetadataMethod(System.Guid mvid, JetBrains.Metadata.Access.MetadataToken methodToken, out int managedMethodIndex);
  void LogStackFrameResolveInfo(int managedMethodIndex, int nativeOffset, int ilOffset, int? ilNextOffset, bool accurateNext, JoinedSequencePoint? nearestSequencePoint);
  void SetAsyncMethodDeclaration(int managedMethodIndex, int declarationManagedMethodIndex);
  bool TryGetAsyncMethodDeclaration(int managedMethodIndex, out int declarationManagedMethodIndex);
  bool IsMethodPersisted(int managedMethodIndex);
  void SetMethodIlHash(int managedMethodIndex, MethodBodyHash hash);
  /// <summary>
  /// Keyed by Method rather than by index, unlike the setter above.
  /// </summary>
  bool TryGetMethodIlHash(Method method, out MethodBodyHash hash);
  bool TryGetPersistedMethod(int managedMethodIndex, out Method method);
  void SetPersistedMethod(int managedMethodIndex, Method method);

  void ProcessMethodsUntilCallTreeNodeIndex(int callTreeNodeIndex);
}
