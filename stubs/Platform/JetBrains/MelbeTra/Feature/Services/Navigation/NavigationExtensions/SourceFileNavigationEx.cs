// Stand-in for the vendor platform's navigation helpers of source files: opens the file's editor at
// the range.
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.NavigationExtensions
{
  public static class SourceFileNavigationEx
  {
    public static void Navigate(this IPsiSourceFile sourceFile, TextRange range, bool activate) =>
      new TextNavigationPoint(sourceFile, range).Navigate(NavigationOptions.FromWindowContext(null, sourceFile.Name, activate));
  }
}
