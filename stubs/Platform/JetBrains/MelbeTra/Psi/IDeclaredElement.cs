// Stand-in for the vendor platform's IDeclaredElement: an element of the code (a type, a member...)
// that declarations declare.
namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclaredElement
  {
    string ShortName { get; }
    bool IsValid();
    System.Collections.Generic.IList<JetBrains.MelbeTra.Psi.Tree.IDeclaration> GetDeclarations();
    JetBrains.Util.HybridCollection<IPsiSourceFile> GetSourceFiles();
    PsiLanguageType PresentationLanguage => null;
  }
}
