using System;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Client
{
  /// <summary>File system checks that give up after a time (a network drive may not answer).</summary>
  public interface IFileSystemWithTimeoutOperations
  {
    /// <summary>What the path names on disk; missing when the check did not end in time.</summary>
    FileSystemPath.Existence Exists([NotNull] FileSystemPath path, TimeSpan timeout);
  }
}
