// Stand-in for the vendor platform's SemanticRenameState: a variable whose initializer the user changed:
// its name, its old and new initializers, its declaration with a hole for the initializer, and what
// the names suggested for it must follow (its language, file, kind and naming policy).
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Naming.Settings;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.SemanticRename
{
  public class SemanticRenameState
  {
    public SemanticRenameState(string oldName, string oldInitializer, string newInitializer, string declarationFormat, PsiLanguageType language,
      IPsiSourceFile sourceFile, NamedElementKinds elementKind, NamingPolicy namingPolicy)
    {
      OldName = oldName;
      OldInitializer = oldInitializer;
      NewInitializer = newInitializer;
      DeclarationFormat = declarationFormat;
      Language = language;
      SourceFile = sourceFile;
      ElementKind = elementKind;
      NamingPolicy = namingPolicy;
    }

    public string OldName { get; }
    public string OldInitializer { get; }
    public string NewInitializer { get; }
    public string DeclarationFormat { get; }
    public PsiLanguageType Language { get; }
    public IPsiSourceFile SourceFile { get; }
    public NamedElementKinds ElementKind { get; }
    public NamingPolicy NamingPolicy { get; }
  }
}
