// Stand-in for the vendor platform's ISpellCheckingSettingsUndoRedoHandler: undoes and redoes a word added to the dictionary.

namespace JetBrains.MelbeTra.Features.ReSpeller.Bulbs
{
  public interface ISpellCheckingSettingsUndoRedoHandler
  {
    void Undo();
    void Redo();
  }
}
