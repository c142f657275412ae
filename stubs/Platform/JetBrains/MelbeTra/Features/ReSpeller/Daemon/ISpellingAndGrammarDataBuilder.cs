// Stand-in for the vendor platform's ISpellingAndGrammarDataBuilder: makes the data of the spell and grammar checkers from the text of tree nodes.
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Features.ReSpeller.Daemon
{
  public interface ISpellingAndGrammarDataBuilder
  {
    IGrammarCheckerData BuildGrammarCheckerData(IFile file, IReadOnlyCollection<ITreeNode> treeNodes, SparseTextToCheck textToCheck, CheckingContext checkingContext);
    IReadOnlyCollection<ISpellCheckerData> BuildOrthographyCheckerData(IFile file, IReadOnlyCollection<ITreeNode> treeNodes, SparseTextToCheck textToCheck, CheckingContext checkingContext);
    IReadOnlyCollection<ISpellCheckerData> BuildIdentifierCheckerData(DocumentRange elementRange, ITreeNode identifierNode, IDeclaredElement declaredElement, string qualifiedName);
  }
}
