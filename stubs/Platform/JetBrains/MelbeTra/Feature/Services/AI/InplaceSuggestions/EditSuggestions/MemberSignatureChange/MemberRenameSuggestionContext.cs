// Stand-in for the vendor platform's MemberRenameSuggestionContext: a member whose body the user
// changed: its name and signature, the edit, and what the names suggested for it must follow.
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Naming.Settings;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.MemberSignatureChange
{
  public class MemberRenameSuggestionContext
  {
    public MemberRenameSuggestionContext(string oldName, string signature, MemberImplementationChange change, PsiLanguageType language,
      IPsiSourceFile sourceFile, NamedElementKinds elementKind, NamingPolicy namingPolicy)
    {
      OldName = oldName;
      Signature = signature;
      Change = change;
      Language = language;
      SourceFile = sourceFile;
      ElementKind = elementKind;
      NamingPolicy = namingPolicy;
    }

    public string OldName { get; }
    public string Signature { get; }
    public MemberImplementationChange Change { get; }
    public PsiLanguageType Language { get; }
    public IPsiSourceFile SourceFile { get; }
    public NamedElementKinds ElementKind { get; }
    public NamingPolicy NamingPolicy { get; }
  }
}
