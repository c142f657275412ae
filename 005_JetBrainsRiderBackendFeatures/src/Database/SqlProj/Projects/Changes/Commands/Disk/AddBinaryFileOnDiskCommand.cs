/*
 * Supplies the byte-array variant of the add-file command: the base class creates any missing
 * parent directories, then calls the override here to write the raw bytes to the target path.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk
{
  internal class AddBinaryFileOnDiskCommand : AddFileOnDiskCommand<byte[]>
  {
    public AddBinaryFileOnDiskCommand([NotNull] byte[] content, [NotNull] VirtualFileSystemPath pathToFile) : base(content, pathToFile, Logger.GetLogger<AddFileOnDiskCommand<AddBinaryFileOnDiskCommand>>())
    {
    }

    protected override void WriteContentToFile(VirtualFileSystemPath path, byte[] content)
    {
      path.WriteAllBytes(content);
    }
  }
}
