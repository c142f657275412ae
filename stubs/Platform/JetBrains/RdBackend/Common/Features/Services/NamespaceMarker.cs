// Stand-in for the vendor platform's namespace of the backend's services of the IDE's UI context,
// which the backend imports; none of its types is used yet.
namespace JetBrains.RdBackend.Common.Features.Services
{
  internal static class NamespaceMarker
  {
  }
}
