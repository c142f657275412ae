// Stand-in for the vendor platform's SemanticRenameSuggestionData: the user data of the highlighter
// that shows a rename the assistant suggests: the declaration, its old name and the suggested one.
using System;
using JetBrains.MelbeTra.Psi.Pointers;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.SemanticRename
{
  public class SemanticRenameSuggestionData
  {
    public SemanticRenameSuggestionData(Guid id, ITreeNodePointer<IDeclaration> declarationPointer, string oldName, string newName)
    {
      Id = id;
      DeclarationPointer = declarationPointer;
      OldName = oldName;
      NewName = newName;
    }

    public Guid Id { get; }
    public ITreeNodePointer<IDeclaration> DeclarationPointer { get; }
    public string OldName { get; }
    public string NewName { get; }
  }
}
