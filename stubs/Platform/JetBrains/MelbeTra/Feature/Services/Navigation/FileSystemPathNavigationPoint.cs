// Stand-in for the vendor platform's FileSystemPathNavigationPoint: a file by its path, which
// navigation opens in an editor, at the range given.
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.Util;
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public class FileSystemPathNavigationPoint : INavigationPoint
  {
    private readonly ISolution mySolution;

    public FileSystemPathNavigationPoint(ISolution solution, VirtualFileSystemPath path)
    {
      mySolution = solution;
      Path = path;
    }

    public VirtualFileSystemPath Path { get; }
    public FileSystemPath File => Path.ToNativeFileSystemPath();
    public TextRange TextRange { get; init; }

    public Task<bool> Navigate(NavigationOptions options) =>
      Task.FromResult(mySolution.GetComponent<IEditorManager>().OpenFile(Path, new OpenFileOptions(options.Activate, options.TabOptions)) != null);

    public IconId GetPresentationImage() => null;
    public RichText GetPresentationText() => new RichText(Path.Name);
    public RichText GetSecondaryPresentationText() => new RichText(Path.Parent.FullPath);
  }
}
