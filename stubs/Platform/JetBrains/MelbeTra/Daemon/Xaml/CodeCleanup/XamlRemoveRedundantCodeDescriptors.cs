// Stand-in for the vendor platform's XamlRemoveRedundantCodeDescriptors: the code cleanup's options of redundant XAML code.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Daemon.Xaml.CodeCleanup
{
  public static class XamlRemoveRedundantCodeDescriptors
  {
    public static readonly CodeCleanupOptionDescriptor<bool> RemoveRedundantNamespaceAlias = new CodeCleanupOptionDescriptor<bool>("XAMLRemoveRedundantNamespaceAlias");
  }
}
