// The namespace of the coverage's common daemon services, which the highlighting utilities import
// without using a type of it so far: this type only makes the namespace exist.
namespace JetBrains.dotCover.CommonServices.Daemon
{
  public static class NamespaceMarker
  {
  }
}
