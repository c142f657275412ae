// Stand-in for the vendor platform's XamlPlatformUtil: the XAML platforms that a XAML file's root names by its
// namespaces. The code model's stand-in parses no XAML file, so no file names any.
using JetBrains.MelbeTra.Psi.Xaml.Tree;

namespace JetBrains.MelbeTra.Psi.Xaml.Impl.Util
{
  public static class XamlPlatformUtil
  {
    public static XamlPlatform GetXamlNodePlatform(IXamlFile file) => XamlPlatform.None;
  }
}
