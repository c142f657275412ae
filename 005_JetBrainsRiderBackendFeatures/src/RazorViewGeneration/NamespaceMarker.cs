// The JetBrains.Rider.Backend.Features.RazorViewGeneration namespace, which the identity layout page control imports without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.RazorViewGeneration
{
  internal static class NamespaceMarker
  {
  }
}
