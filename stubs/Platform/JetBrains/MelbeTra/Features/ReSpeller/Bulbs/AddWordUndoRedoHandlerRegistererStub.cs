// Stand-in for the vendor platform's AddWordUndoRedoHandlerRegistererStub: registers the undo and redo of a word that a
// quick fix added to the dictionary with the editor (none where no editor takes it).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Features.ReSpeller.Bulbs
{
  public abstract class AddWordUndoRedoHandlerRegistererStub
  {
    public abstract void RegisterHandler(ISpellCheckingSettingsUndoRedoHandler handler, ITreeNode contextNode);
  }
}
