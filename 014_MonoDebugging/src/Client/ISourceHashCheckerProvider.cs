using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Client
{
  /// <summary>Checks that a source file on the disk is the one a pdb's checksum was taken of; the host hands it in.</summary>
  public interface ISourceHashCheckerProvider
  {
    /// <summary>Whether the file's hash (by the algorithm the checksum's length tells) is the checksum.</summary>
    bool CheckHash([NotNull] VirtualFileSystemPath path, [NotNull] byte[] checksum);
  }
}
