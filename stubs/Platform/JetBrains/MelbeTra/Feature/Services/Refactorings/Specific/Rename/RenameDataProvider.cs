// Stand-in for the vendor platform's RenameDataProvider: the element and new name of a rename given
// without its pages, with the rename's options.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename
{
  public class RenameDataProvider
  {
    public RenameDataProvider(IDeclaredElement element, string newName) { Element = element; NewName = newName; }

    public IDeclaredElement Element { get; }
    public string NewName { get; }
    public RenameDataModel Model { get; } = new RenameDataModel();
  }
}
