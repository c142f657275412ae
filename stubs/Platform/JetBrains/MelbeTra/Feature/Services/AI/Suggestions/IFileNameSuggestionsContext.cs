// Stand-in for the vendor platform's IFileNameSuggestionsContext: a language's code around an element
// that the AI assistant is given for its names, and whether a name fits the element.
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.Suggestions
{
  public interface IFileNameSuggestionsContext
  {
    string CalculateNameSuggestionsContext(ISolution solution, IPsiSourceFile psiFile, IDeclaredElement declaredElement,
      string originalName, int tokenLimit, string placeholderName);

    /// <summary>The kind of the element that the assistant is told; a language's context that tells none answers 0, no kind.</summary>
    int GetElementType(IDeclaredElement declaredElement) => 0;

    bool? CheckNameIsValid(IDeclaredElement declaredElement, ITreeNode targetToken, string name);
  }
}
