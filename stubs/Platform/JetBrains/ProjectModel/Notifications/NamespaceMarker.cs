// Stand-in for the vendor platform's JetBrains.ProjectModel.Notifications namespace, which files import
// without using one of its types.
namespace JetBrains.ProjectModel.Notifications
{
  internal static class NamespaceMarker { }
}
