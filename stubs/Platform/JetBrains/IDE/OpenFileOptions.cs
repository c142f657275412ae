// Stand-in for the vendor platform's OpenFileOptions: how a file is opened in an editor (whether
// the editor is activated, where its tab goes, the target framework to show it for).
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.IDE
{
  public class OpenFileOptions
  {
    public static readonly OpenFileOptions DefaultActivate = new OpenFileOptions(true);
    public static readonly OpenFileOptions DefaultNoActivate = new OpenFileOptions(false);

    public OpenFileOptions(bool activate, TabOptions tabOptions = TabOptions.Default, TargetFrameworkId targetFrameworkId = null)
    {
      Activate = activate;
      TabOptions = tabOptions;
      TargetFrameworkId = targetFrameworkId;
    }

    public bool Activate { get; }
    public TabOptions TabOptions { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
  }
}
