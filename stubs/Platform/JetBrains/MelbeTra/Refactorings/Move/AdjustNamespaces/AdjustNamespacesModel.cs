// Stand-in for the vendor platform's model of the adjust-namespaces refactoring: the files it found.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Refactorings.Move.AdjustNamespaces
{
  public class AdjustNamespacesModel
  {
    public List<AdjustNamespacesFileItem> ProjectFilesWithProblems { get; } = new List<AdjustNamespacesFileItem>();
  }
}
