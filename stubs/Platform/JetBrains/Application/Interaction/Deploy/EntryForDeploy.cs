// Stand-in for the vendor platform's EntryForDeploy: a file of this machine and the folder,
// relative to the deployment root, it goes to on a remote machine.
using JetBrains.Util;

namespace JetBrains.Application.Interaction.Deploy
{
  public sealed class EntryForDeploy
  {
    public EntryForDeploy(FileSystemPath path, RelativePath relativePath)
    {
      Path = path;
      RelativePath = relativePath;
    }

    public EntryForDeploy(FileSystemPath path, string relativePath) : this(path, RelativePath.Parse(relativePath)) { }

    public FileSystemPath Path { get; }
    public RelativePath RelativePath { get; }
  }
}
