/*
 * Supplies string reading and writing for the update-file command; writes pass the text through
 * ReplaceNewLines with \n before saving, and reads take the Text of ReadAllText2's result.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk
{
  internal class UpdateTextFileOnDiskCommand : UpdateFileOnDiskCommand<string>
  {
    private readonly string myContent;
    private readonly VirtualFileSystemPath myPathToFile;

    public UpdateTextFileOnDiskCommand([NotNull] string content,
      [NotNull] VirtualFileSystemPath pathToFile) : base(content, pathToFile,
      Logger.GetLogger<UpdateTextFileOnDiskCommand>())
    {
      myContent = content;
      myPathToFile = pathToFile;
    }

    protected override void WriteContentToFile(VirtualFileSystemPath path, string content)
    {
      // The old content kept for rollback is written back through this same method, so it also
      // gets \n line breaks.
      var fileContent = content.ReplaceNewLines("\n");
      path.WriteAllText(fileContent);
    }

    protected override string ReadContentFromFile(VirtualFileSystemPath path)
    {
      return path.ReadAllText2().Text;
    }
  }
}
