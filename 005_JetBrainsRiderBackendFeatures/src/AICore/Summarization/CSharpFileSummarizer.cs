/*
 * Builds a plain-text outline of a C# source file. The outline has an "Imports" section with one
 * line per using directive, tagged with its start line, and a "Structure" section for every
 * namespace declaration. Each type gets a header, then one line per member signature, skipping
 * properties, fields and events, and its nested types are handled by recursion. In the Junie
 * flavor, every line carries 1-based line ranges from FileSummarizer, and nested type names are
 * qualified with their parents. Otherwise, signatures are indented under a "kind Name:" header.
 * All documents must be committed first, and an empty string is returned when no C# PSI file
 * exists.
 */
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.InplaceRefactorings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Resources;
using JetBrains.MelbeTra.Psi.Services;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AICore.Summarization;

[Language(typeof(CSharpLanguage), Instantiation.DemandAnyThreadSafe)]
[ZoneMarker(typeof(ILanguageCSharpZone))]
public class CSharpFileSummarizer(ILogger logger) : IRiderFileSummarizer
{
  private ILogger myLogger = logger;

  public string GetSummary([NotNull] IPsiSourceFile file, SummarizationFlavor flavor) =>
    SummarizeCSharpDocument(file, flavor);

  private string SummarizeCSharpDocument([NotNull] IPsiSourceFile psiFile, SummarizationFlavor flavor)
  {
    var psiServices = psiFile.GetPsiServices();
    // Committed documents ensure the PSI tree matches the current document text that the ranges
    // below are read from.
    psiServices.Files.AssertAllDocumentAreCommitted();
    var language = CSharpLanguage.Instance;
    if (language == null)
      return string.Empty;            
    // The PSI is requested for the whole document range; if the result is not an ICSharpFile, the
    // summary is empty.
    var file = psiFile.GetPsiFile<CSharpLanguage>(psiFile.Document.GetDocumentRange()) as ICSharpFile;
    if (file == null)
      return string.Empty;
    var sb = new StringBuilder();
    SummarizeUsings(file.ImportsList, sb);
    sb.AppendLine();
    sb.AppendLine("##### Structure");
    foreach (var ns in file.NamespaceDeclarations)   
      sb = SummarizeNamespace(ns, sb, file, flavor);
    return sb.ToString();
  }
  
  private static void SummarizeUsings(IUsingList importsList, StringBuilder sb)
  {
    sb.AppendLine($"##### Imports");
    if (importsList.IsZeroLength())
    {
      sb.AppendLine("(none)");
      return;
    }
    foreach (var usingDirective in importsList.ImportsEnumerable)
    {
      var refName = usingDirective.Descendants<IReferenceName>().FirstOrDefault();
      var range = usingDirective.GetDocumentRange();
      var s = FileSummarizer.PresentBeginLineInJunieFlavor(range);
      sb.AppendLine(refName != null ? s + ":#" + refName.GetText() : s + "#" + usingDirective.GetText());
    } 
  }
  
  private StringBuilder SummarizeNamespace(ICSharpNamespaceDeclaration namespaceDeclaration, StringBuilder sb,
    ICSharpFile cSharpFile, SummarizationFlavor flavor)
  {
    // Every call appends into the same sb, so result always refers to sb, even when the namespace
    // has no types.
    var result = sb; // return at least unmodified sb
    foreach (var type in namespaceDeclaration.TypeDeclarations)
      result = SummarizeType(null, type, sb, cSharpFile, flavor);
    return result;
  }
  
  private StringBuilder SummarizeType([CanBeNull] string parentTypeName, ITypeDeclaration typeDeclaration, StringBuilder sb,
    ICSharpFile cSharpFile, SummarizationFlavor flavor)
  {
    var typeKind = GetTypeKindString(typeDeclaration);
    var typeName = typeDeclaration.DeclaredName;
    // For example, kind "class", parent "Outer" and name "Inner" give "class Outer.Inner"; with no
    // parent this is just "class Inner".
    var declaredType = typeKind + " " + (parentTypeName == null ? "" : parentTypeName + ".") +
                          typeName;
    sb.AppendLine(flavor == SummarizationFlavor.Junie ? declaredType + $" ({FileSummarizer.PresentInJunieFlavor(typeDeclaration.GetDocumentRange())})" : declaredType + ":");
    var result = sb;
    foreach(var member in typeDeclaration.MemberDeclarations)
    {
      // Properties, fields and events are left out of the outline; only members with other kinds
      // of signatures are listed.
      if (member is IPropertyDeclaration or IFieldDeclaration or IEventDeclaration)
        continue;
      // The signature's tree range is mapped to a document range, and members whose range is
      // invalid at either step are silently skipped.
      var signature = member.GetSignatureRange();
      if (!signature.IsValid())
        continue;
      var signatureRange =
        cSharpFile.GetDocumentRange(signature);
      if (!signatureRange.IsValid())
        continue;
      var declarationText = signatureRange.GetText();
      sb.AppendLine(flavor == SummarizationFlavor.Junie ? declaredType + $" {GetMemberKind(member)} {declarationText}" + $" ({FileSummarizer.PresentInJunieFlavor(signatureRange)})" : $"  {declarationText}");
    }
    foreach (var subType in typeDeclaration.TypeDeclarations)
    {
      // Only the Junie flavor passes a qualified parent name; the other flavor passes null, so
      // nested type headers show only their own name.
      string newParent = flavor == SummarizationFlavor.Junie ? (parentTypeName == null ? typeName : parentTypeName + "." + typeName) : null;
      result = SummarizeType(newParent, subType, sb, cSharpFile, flavor);
    }
    return result;
  }
  
  private string GetTypeKindString(ITypeDeclaration declaration)
  {
    // The type's keyword text, such as "class", "struct" or "interface", becomes the kind. If
    // there is none, an error is logged and "type" is used.
    var kind = (declaration as ICSharpTypeDeclaration)?.TypeDeclarationKeyword.GetText();
    if (kind != null)
      return kind;
    myLogger.Error($"Cannot determine type kind for type {declaration}.");
    return "type";
  }

  private string GetMemberKind(ITypeMemberDeclaration member)
  {
    // Member kinds not matched here log an error and fall back to "member".
    var kind = member switch
    {
      IConstantDeclaration => "const",
      IConstructorDeclaration => "constructor",
      IPrimaryConstructorDeclaration => "primary constructor",
      ICSharpTypeDeclaration typeDeclaration => GetTypeKindString(typeDeclaration),
      IDestructorDeclaration => "destructor",
      IFieldDeclaration => "field",
      IEventDeclaration => "event",
      IIndexerDeclaration => "indexer",
      IPropertyDeclaration => "property",
      IMethodDeclaration => "method",
      IOperatorDeclaration => "operator",
      _ => null
    };
    if (kind != null)
      return kind;
    myLogger.Error($"Cannot determine member kind string for member {member}.");
    return "member";
  }
}
