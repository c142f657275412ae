using JetBrains.Annotations;
using JetBrains.Util;

namespace Debugger.Common.Utils
{
  /// <summary>Tells whether paths exist on disk, asking the disk once per path.</summary>
  public interface IFileExistenceCache
  {
    FileSystemPath.Existence Exists([NotNull] FileSystemPath path);
  }
}
