// The namespace of the code generator's common pieces, which the dialog of Razor pages on entity-framework
// classes imports without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Common
{
  internal static class NamespaceMarker
  {
  }
}
