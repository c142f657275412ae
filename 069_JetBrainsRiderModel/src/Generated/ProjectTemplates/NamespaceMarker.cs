// The JetBrains.Rider.Model.ProjectTemplates namespace of the protocol model, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.ProjectTemplates
{
  internal static class NamespaceMarker
  {
  }
}
