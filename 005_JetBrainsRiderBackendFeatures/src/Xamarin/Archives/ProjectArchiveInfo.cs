using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
  /// <summary>
  /// What archiving a project makes: the project, the archive kind's icons, its file extension and
  /// the name of its kind (as "Android package").
  /// </summary>
  public sealed class ProjectArchiveInfo
  {
    public ProjectArchiveInfo(string projectName, IconId smallIconId, IconId largeIconId, string extension, string archiveTypeName)
    {
      ProjectName = projectName;
      SmallIconId = smallIconId;
      LargeIconId = largeIconId;
      Extension = extension;
      ArchiveTypeName = archiveTypeName;
    }

    public string ProjectName { get; }
    public IconId SmallIconId { get; }
    public IconId LargeIconId { get; }
    public string Extension { get; }
    public string ArchiveTypeName { get; }
  }
}
