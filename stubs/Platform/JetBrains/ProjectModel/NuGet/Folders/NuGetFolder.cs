// Stand-in for the vendor platform's NuGetFolder: a folder of the NuGet support, its title and kind.
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.Folders
{
  public sealed class NuGetFolder
  {
    public NuGetFolder(string title, NuGetFolderKind kind, VirtualFileSystemPath path)
    {
      Title = title;
      Kind = kind;
      Path = path;
    }

    public string Title { get; }
    public NuGetFolderKind Kind { get; }
    public VirtualFileSystemPath Path { get; }
  }
}
