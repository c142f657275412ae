// The namespace of the backend's utilities, which the Android archives' publisher imports without
// using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Util
{
  internal static class NamespaceMarker
  {
  }
}
