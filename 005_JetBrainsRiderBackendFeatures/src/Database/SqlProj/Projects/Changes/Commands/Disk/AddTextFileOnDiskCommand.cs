/*
 * Supplies the string variant of the add-file command: the base class creates missing parent
 * directories and then calls the override here to write the content as text.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk
{
  internal class AddTextFileOnDiskCommand : AddFileOnDiskCommand<string>
  {
    public AddTextFileOnDiskCommand([NotNull] string content, [NotNull] VirtualFileSystemPath pathToFile) : base(content, pathToFile, Logger.GetLogger<AddFileOnDiskCommand<AddTextFileOnDiskCommand>>())
    {
    }

    protected override void WriteContentToFile(VirtualFileSystemPath path, string content)
    {
      path.WriteAllText(content);
    }
  }
}
