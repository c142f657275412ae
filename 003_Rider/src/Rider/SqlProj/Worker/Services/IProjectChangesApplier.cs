using JetBrains.Core;
using JetBrains.Lifetimes;

namespace Rider.Sqlproj.Worker.Services;

/// <summary>
/// Callers see only this interface, since the implementation is registered as a single instance
/// through it.
/// </summary>
public interface IProjectChangesApplier
{
  /// <summary>
  /// Returns whether the changes were applied.
  /// </summary>
  Task<Result<Unit>> ApplyChanges(Lifetime lifetime,
    Guid projectGuid,
    List<string> addedFiles,
    List<string> deletedFiles,
    List<string> changedFiles);
  
  /// <summary>
  /// Refresh file system for the changed files.
  /// </summary>
  void RefreshFileSystem(List<string> changedFiles);
}
