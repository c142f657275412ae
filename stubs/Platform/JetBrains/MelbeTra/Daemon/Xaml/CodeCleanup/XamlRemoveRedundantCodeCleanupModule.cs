// Stand-in for the vendor platform's XamlRemoveRedundantCodeCleanupModule: the XAML cleanup module
// that removes redundant code, with its options (the same options as its descriptors').
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Daemon.Xaml.CodeCleanup
{
  public static class XamlRemoveRedundantCodeCleanupModule
  {
    public static readonly CodeCleanupOptionDescriptor<bool> REMOVE_REDUNDANT_NAMESPACE_ALIAS = XamlRemoveRedundantCodeDescriptors.RemoveRedundantNamespaceAlias;
  }
}
