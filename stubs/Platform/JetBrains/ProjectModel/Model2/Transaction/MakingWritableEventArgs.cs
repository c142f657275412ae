// Stand-in for the vendor platform's MakingWritableEventArgs: the files and paths to make writable,
// and the answer.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Model2.Transaction
{
  /// <summary>
  /// Files and paths to make writable; a handler that sets nothing leaves SUCCESS.
  /// </summary>
  public sealed class MakingWritableEventArgs
  {
    public MakingWritableEventArgs(IReadOnlyList<IProjectFile> filesToMakeWritable, IReadOnlyList<VirtualFileSystemPath> pathsToMakeWritable)
    {
      FilesToMakeWritable = filesToMakeWritable;
      PathsToMakeWritable = pathsToMakeWritable;
    }

    public IReadOnlyList<IProjectFile> FilesToMakeWritable { get; }
    public IReadOnlyList<VirtualFileSystemPath> PathsToMakeWritable { get; }
    public bool IsEmpty => !FilesToMakeWritable.Any() && !PathsToMakeWritable.Any();
    public string Message { get; set; }
    public EnsureWritableResult Result { get; set; } = EnsureWritableResult.SUCCESS;
  }
}
