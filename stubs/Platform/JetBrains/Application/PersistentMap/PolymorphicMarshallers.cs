// Stand-in for the vendor platform's PolymorphicMarshallers: the shell's marshallers of values kept in caches.

namespace JetBrains.Application.PersistentMap
{
  [ShellComponent]
  public class PolymorphicMarshallers
  {
  }
}
