// Stand-in for the vendor platform's DirectoryEntryData: one entry that
// FileSystemPath.GetDirectoryEntries found, relative to the folder that was listed.
namespace JetBrains.Util
{
  public readonly struct DirectoryEntryData
  {
    private readonly FileSystemPath myBase;

    public DirectoryEntryData(FileSystemPath basePath, RelativePath relativePath)
    {
      myBase = basePath;
      RelativePath = relativePath;
    }

    public RelativePath RelativePath { get; }

    public FileSystemPath GetAbsolutePath() => myBase.Combine(RelativePath.FullPath);
  }
}
