// Stand-in for the vendor platform's data of the adjust-namespaces refactoring given without its
// page: the list where it writes the conflicts it finds.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Refactorings.Move.AdjustNamespaces.Impl
{
  public class AdjustNamespacesDataProvider
  {
    public AdjustNamespacesDataProvider(List<string> conflicts) { Conflicts = conflicts; }

    public List<string> Conflicts { get; }
  }
}
