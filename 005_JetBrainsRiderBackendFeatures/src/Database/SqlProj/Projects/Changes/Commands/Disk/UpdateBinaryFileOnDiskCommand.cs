/*
 * Supplies byte-array reading and writing for the update-file command; the base class reads the
 * current bytes through ReadContentFromFile to keep for rollback, then writes the new bytes
 * through WriteContentToFile.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk
{
  internal class UpdateBinaryFileOnDiskCommand : UpdateFileOnDiskCommand<byte[]>
  {
    public UpdateBinaryFileOnDiskCommand([NotNull] byte[] content, [NotNull] VirtualFileSystemPath pathToFile) : base(content, pathToFile, Logger.GetLogger<UpdateBinaryFileOnDiskCommand>())
    {
    }

    protected override void WriteContentToFile(VirtualFileSystemPath path, byte[] content)
    {
      path.WriteAllBytes(content);
    }

    protected override byte[] ReadContentFromFile(VirtualFileSystemPath path)
    {
      return path.ReadAllBytes();
    }
  }
}
