// Stand-in for the vendor platform's IDeclaredElement: an element of the code (a type, a member...)
// that declarations declare.
namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclaredElement
  {
    string ShortName { get; }
    bool IsValid();
    /// <summary>The kind of the element (class, method, ...).</summary>
    DeclaredElementType GetElementType();
    /// <summary>The code-model services of the element's solution.</summary>
    IPsiServices GetPsiServices();
    System.Collections.Generic.IList<JetBrains.MelbeTra.Psi.Tree.IDeclaration> GetDeclarations();
    JetBrains.Util.HybridCollection<IPsiSourceFile> GetSourceFiles();
    PsiLanguageType PresentationLanguage => null;
  }
}
