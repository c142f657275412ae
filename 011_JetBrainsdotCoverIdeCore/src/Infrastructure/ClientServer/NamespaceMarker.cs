// The namespace of this part's infrastructure (ClientServer), which the coverage markup's read-activity
// runner (part 008) imports without using a type of it so far: this type only makes the namespace exist.
namespace JetBrains.dotCover.Ide.Core.Infrastructure.ClientServer
{
  public static class NamespaceMarker
  {
  }
}
