// Stand-in for the memory profiler's standalone application: the publishing of its global XAML
// resources before its views are built. The resources are the application's and not here.
namespace JetBrains.dotMemory.Avalonia.GUI.Common
{
  public class PublishGlobalXamlResources
  {
  }
}
