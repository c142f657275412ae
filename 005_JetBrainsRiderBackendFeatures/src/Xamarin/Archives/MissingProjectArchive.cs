using System;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
  /// <summary>
  /// The archive that a list of archives selects when nothing is selected: no folder, no names, no
  /// icons.
  /// </summary>
  public sealed class MissingProjectArchive : IProjectArchive
  {
    public static readonly MissingProjectArchive Instance = new MissingProjectArchive();

    private MissingProjectArchive()
    {
    }

    public FileSystemPath Root => FileSystemPath.Empty;
    public string Name => string.Empty;
    public string Platform => string.Empty;
    public string Extension => string.Empty;
    public IconId SmallPackageIcon => null;
    public IconId LargePackageIcon => null;
    public string ProjectId => string.Empty;
    public string SolutionName => string.Empty;
    public FileSystemPath SolutionPath => FileSystemPath.Empty;
    public string Comment => string.Empty;
    public string Version => string.Empty;
    public DateTime CreationDate => DateTime.MinValue;
    public Guid ProjectGuid => Guid.Empty;
  }
}
