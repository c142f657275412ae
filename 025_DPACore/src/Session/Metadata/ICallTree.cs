using DPA.Core.Model.Session;
using JetBrains.Metadata.Access;

namespace DPA.Core.Session.Metadata;

/// <summary>
/// Provides call tree for the current session metadata that is populated asynchronously
/// </summary>
public interface ICallTree
{
  /// <summary>
  /// Resolves the stack trace for a given call tree node index
  /// </summary>
  /// <param name="calltreeIndex">Index of the call tree node</param>
  /// <returns>Runtime stack trace for the specified call tree node</returns>
  RuntimeStackTrace ResolveStackTrace(int calltreeIndex);

  /// <summary>
  /// Resolves the stack trace for a given managed method index (finds any call tree node for this method)
  /// </summary>
  /// <param name="managedMethodIndex">Index of the managed method</param>
  /// <returns>Runtime stack trace for the specified managed method</returns>
  RuntimeStackTrace ResolveStackTraceByMethodIndex(int managedMethodIndex);
  
  /// <summary>
  /// Tries to find the call tree index for a method by its metadata token
  /// </summary>
  /// <param name="mvid">Module Version ID</param>
  /// <param name="token">Metadata token for the method</param>
  /// <param name="managedMethodIndex">Resulting managed method index if found</param>
  /// <returns>True if call tree index was found, false otherwise</returns>
  bool TryResolveByMethodToken(System.Guid mvid, MetadataToken token, out int managedMethodIndex);
}
