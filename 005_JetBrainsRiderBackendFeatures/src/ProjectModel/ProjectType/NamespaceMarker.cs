// The namespace of the backend's project types, which the mobile projects' technology provider imports
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectType
{
  internal static class NamespaceMarker
  {
  }
}
