// The namespace of the code generator's model types, which the dialog of Razor pages on entity-framework
// classes imports without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Common.ModelType
{
  internal static class NamespaceMarker
  {
  }
}
