using DPA.Core.Model;
using DPA.Core.Model.Id;

namespace DPA.Core.Storage.CollectorStorage
{
  /// <summary>
  /// The stack traces and sessions of the suspicions, stored once each: persisting a stack trace
  /// again, or one with the same frames, gives the one stored first.
  /// </summary>
  public interface ISuspicionCache
  {
    StackTrace PersistStackTrace(StackTrace stackTrace);
    StackTrace GetStackTrace(StackTraceId id);
    SessionInfo PersistSession(SessionInfo sessionInfo);
    SessionInfo GetSession(SessionId id);
  }

  /// <summary>The methods, modules and documents the stored stack traces refer to.</summary>
  public interface IMetadataCache
  {
    Method PersistMethod(Method method);
  }
}
