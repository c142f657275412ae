// The namespace of the plug-in's coverage helpers, which its game-editor controller imports
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.Helpers.Coverage
{
  internal static class NamespaceMarker
  {
  }
}
