/*
 * Produces a plain-text outline of a C# source file. For each type found under the file's
 * namespace declarations, it writes a "class Name:" line followed by indented member signatures,
 * then recurses into nested types. Documents must already be committed. An empty string comes back
 * when the C# language or a C# PSI file is not available.
 */
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.InplaceRefactorings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.AI.Chat.Summarization;

[Language(typeof(CSharpLanguage), InstantiationEx.LegacyDefault)]
public class CSharpFileSummarizer : IRiderFileSummarizer
{
  public string GetSummary([NotNull] IPsiSourceFile file)
  {
    return SummarizeCSharpDocument(file);
  }

  private string SummarizeCSharpDocument([NotNull] IPsiSourceFile psiFile)
  {
    // Callers must commit documents first; the chat host does so through
    // CommitWithRetryBackgroundRead.
    psiFile.GetPsiServices().Files.AssertAllDocumentAreCommitted();
    var language = CSharpLanguage.Instance;
    if (language == null)
      return string.Empty;
    
    // Takes the C# PSI file over the whole document range; anything else yields an empty summary.
    if(psiFile.GetPsiFile(language, psiFile.Document.GetDocumentRange()) is not ICSharpFile cSharpFile)
      return string.Empty;
    
    var sb = new StringBuilder();

    foreach (var namespaceDeclaration in cSharpFile.NamespaceDeclarations)
    {
      sb = SummarizeNamespace(namespaceDeclaration, sb, cSharpFile);
    }

    return sb.ToString();
  }

  private StringBuilder SummarizeNamespace(ICSharpNamespaceDeclaration namespaceDeclaration, StringBuilder sb, ICSharpFile cSharpFile)
  {
    foreach (var typeDeclaration in namespaceDeclaration.TypeDeclarations)
    {
      sb = SummarizeType(typeDeclaration, sb, cSharpFile);
    }

    return sb;
  }
  
  
  /// <summary>
  /// Every type gets a "class" header, whatever its kind, named after the first declaration of its
  /// declared element. For example, a type Foo with a method "void Bar(int x)" gives "class Foo:"
  /// followed by "  void Bar(int x)".
  /// </summary>
  private static StringBuilder SummarizeType(ITypeDeclaration typeDeclaration, StringBuilder sb, ICSharpFile cSharpFile)
  {
    var declaration = typeDeclaration.DeclaredElement?.GetDeclarations().FirstOrDefault();
    if (declaration == null)
      return sb;

    sb.AppendLine("class " + declaration.DeclaredName + ":");
    
    var newSb = sb;
    foreach (var memberDeclaration in typeDeclaration.MemberDeclarations)
    {
      var member = memberDeclaration.DeclaredElement;
      var memberDeclaration1 = member?.GetDeclarations().FirstOrDefault();
      // A member is skipped when it has no declared element, no declaration, no signature range,
      // or a signature range that does not map to a valid document range.
      TreeTextRange? signatureRange = (memberDeclaration1 != null) ? memberDeclaration1.GetSignatureRange() : null;
      if (signatureRange != null)
      {
        var documentRange = cSharpFile.GetDocumentRange(signatureRange.Value);
        if (documentRange.IsValid())
        {
          var text = cSharpFile.GetDocumentRange(signatureRange.Value).GetText();
          sb.AppendLine("  " + text);
        }
      }
    }

    // Nested types are appended after all of the parent's members, and their headers carry no
    // extra indentation.
    foreach (var subTypeDeclaration in typeDeclaration.TypeDeclarations)
    {
      newSb = SummarizeType(subTypeDeclaration, sb, cSharpFile);
    }

    return newSb;
  }
}
