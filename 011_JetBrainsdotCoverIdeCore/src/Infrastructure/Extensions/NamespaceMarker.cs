// The namespace of this part's infrastructure (Extensions), which the coverage markup's read-activity
// runner (part 008) imports without using a type of it so far: this type only makes the namespace exist.
namespace JetBrains.dotCover.Ide.Core.Infrastructure.Extensions
{
  public static class NamespaceMarker
  {
  }
}
