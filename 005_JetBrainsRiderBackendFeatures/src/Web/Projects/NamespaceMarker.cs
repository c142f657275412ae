// The JetBrains.Rider.Backend.Features.Web.Projects namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.Web.Projects
{
  internal static class NamespaceMarker
  {
  }
}
