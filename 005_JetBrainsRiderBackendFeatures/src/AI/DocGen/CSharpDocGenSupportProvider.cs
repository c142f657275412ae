/*
 * Supports AI documentation generation for C# declarations. IsApplicable decides which
 * declarations qualify, and IsApplicableForInlay narrows that to those whose existing doc comment
 * block is incomplete. CalculateContext describes a declaration by its kind, name and doc-comment
 * range, and UpdateDocUnderTransaction writes generated text back as a doc comment block.
 * FindDocExample finds a completed doc comment in the same file. FindDocNode is the shared lookup
 * that every doc-related method here uses to reach the comment.
 */
using System.Collections.Generic;
using System.Text;
using JetBrains.DocumentModel;
using JetBrains.RdBackend.Common.Features.CodeInsights;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Impl;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xml.Tree;
using JetBrains.MelbeTra.Psi.Xml.XmlDocComments;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Text;
using JetBrains.Util.Util;

namespace JetBrains.Rider.Backend.Features.AI.DocGen;

[Language(typeof(CSharpLanguage))]
public class CSharpDocGenSupportProvider : IAiDocGenSupportProvider
{
  public bool IsApplicableForInlay(IDeclaration declaration)
  {
    var isApplicable = IsApplicable(declaration) &&
                       !CodeInsightsUtil.IsInvalidForInsights(declaration);
    // The doc node is looked up only for applicable declarations. The `as` cast yields null both
    // when there is no node and when it is not a C# doc block.
    var cSharpDocDeclaration = isApplicable ? FindDocNode(declaration) as ICSharpDocCommentBlock : null; 
    
    
    // An inlay needs an existing C# doc block that IsIncompleteDoc rejects, so a declaration with
    // no doc block at all gets no inlay.
    return isApplicable && 
           cSharpDocDeclaration != null &&
           cSharpDocDeclaration.GetXmlPsi().XmlFile.IsIncompleteDoc();
  }
  
  public bool IsApplicable(IDeclaration declaration)
  {
    // Declarations from other languages never qualify.
    if (declaration is not ICSharpDeclaration)
      return false;
    
    if (declaration is IMultipleDeclarationMember multipleDeclarationMember)
    {
      // Locals are excluded even though they are multi-declaration members.
      if (multipleDeclarationMember is ILocalVariableDeclaration or ILocalConstantDeclaration)
        return false;
      
      // Only the first declarator counts, so `int a, b;` gets one entry, on `a`. If
      // MultipleDeclaration is null the comparison is against null and fails.
      return multipleDeclarationMember.MultipleDeclaration?.Declarators.First() == multipleDeclarationMember;
    }
    
    // Any other declaration qualifies only if it can own a doc comment block.
    return declaration is IDocCommentBlockOwner;
        
  }

  public ContextEntry CalculateContext(IDeclaration declaration)
  {
    var name = declaration.DeclaredName;
    var node = FindDocNode(declaration);
    var documentRange = node.GetDocumentRange();
    // The range is that of the doc comment node, not of the declaration itself.
    var textRange = documentRange.TextRange.ToRdTextRange();
    // Arms are tested in order, and kinds not listed fall through to GenericContextEntry.
    return declaration switch
    {
      IClassDeclaration or IRecordDeclaration => new ClassContextEntry(name, textRange),
      IMethodDeclaration methodDeclaration =>
        new MethodContextEntry(
          methodDeclaration.DeclaredElement is { } declaredElement && !declaredElement.ReturnType.IsVoid(),
          methodDeclaration.DeclaredElement is { } declaredElement2 && !declaredElement2.Parameters.IsEmpty(),
          name,
          textRange),
      IStructDeclaration => new StructContextEntry(name, textRange),
      IInterfaceDeclaration => new InterfaceContextEntry(name, textRange),
      IPropertyDeclaration => new PropertyContextEntry(name, textRange),
      IVariableDeclaration => new VariableContextEntry(name, textRange),
      IEnumDeclaration => new EnumContextEntry(name, textRange),
      IEnumMemberDeclaration enumMemberDeclaration => new EnumEntryContextEntry(enumMemberDeclaration.DeclaringEnum.DeclaredName, name, textRange),
      _ => new GenericContextEntry(name, textRange)
    };
  }
  
  public DocumentRange UpdateDocText(IDocument document, IDeclaration declaration, string newDocText)
  {
    return DocumentRange.InvalidRange;
  }
  
  public ITreeNode FindDocNode(IDeclaration declaration)
  {
    // Prefers the C#-specific doc block and falls back to the generic doc comment node. The result
    // can be null.
    return ((ICSharpDeclaration)declaration).GetDocCommentBlock() ?? declaration.GetDocCommentBlockNode();
  }

  public DocumentRange UpdateDocUnderTransaction(IDeclaration declaration, DocumentRange range, string docText)
  {
    var docNode = FindDocNode(declaration);
    // This range is taken before the edit, so the returned value describes where the old comment
    // was.
    var docRange = docNode.GetDocumentRange();

    var sb = new StringBuilder();
    foreach (var s in docText.SplitByNewLine(int.MaxValue))
    {
      // Strips a leading `///` and the spaces after it from each line, so "/// <summary>" becomes
      // "<summary>". Lines are then rejoined with the product's default line ending.
      sb.Append(s.TrimFromStart("///").TrimStart(' ') + ProductDefaultLineEndings.DefaultLineEnding);
    }

    var text = sb.ToString();
    // Whitespace-only text leaves the document untouched.
    if (text.IsNullOrWhitespace())
      return docRange;
    
    var cDocBlock = CSharpElementFactory.GetInstance(declaration).CreateDocCommentBlock(text);
    
    // Both cookies stay alive until the method returns, covering the tree edit below.
    using var compilationContextCookie =
      CompilationContextCookie.GetOrCreate(declaration.GetResolveContext());
    using var cookie = WriteLockCookie.Create();

    if (declaration is IDocCommentBlockOwner commentOwner)
    {
      commentOwner.SetDocCommentBlock(cDocBlock);
    }
    else if(declaration is IMultipleDeclarationMember member)
    {
      member.MultipleDeclaration.SetDocCommentBlockNode(cDocBlock);
    }
    
    return docRange;
  }

  public IDeclaration? FindTarget(ITreeNode node)
  {
    // Maps a multi-declaration to its first declarator, the same one IsApplicable accepts. Nodes
    // that are not declarations give null.
    if(node is IMultipleDeclaration multipleDeclaration)
      return multipleDeclaration.DeclaratorsEnumerable.FirstOrDefault();
    return node as IDeclaration;
  }

  public IEnumerable<string> GetText(IDeclaration declaration)
  {
    // Yields exactly one string: the enclosing multi-declaration or enum when there is one,
    // otherwise the declaration's own text.
    if(declaration is IMultipleDeclarationMember multipleDeclaration)
      yield return multipleDeclaration.MultipleDeclaration.GetText();
    else if(declaration is IEnumMemberDeclaration e)
      yield return e.DeclaringEnum.GetText();
    else
      yield return declaration.GetText();
  }

  public FindExampleResult? FindDocExample(IDeclaration declaration)
  {
    var file = declaration.GetContainingFile();
    // Candidates are declarations of the same broad kind from the same file. Unlisted kinds search
    // every declaration.
    IEnumerable<IDeclaration> results = declaration switch
    {
      IClassLikeDeclaration => file.Descendants<IClassLikeDeclaration>().ToEnumerable(),
      ICSharpFunctionDeclaration => file.Descendants<ICSharpFunctionDeclaration>().ToEnumerable(),
      IVariableDeclaration => file.Descendants<IVariableDeclaration>().ToEnumerable(),
      IEnumMemberDeclaration => file.Descendants<IEnumMemberDeclaration>().ToEnumerable(),
      _ => file.Descendants<IDeclaration>().ToEnumerable()
    };

    
    foreach (var d in results)
    {
      // The first candidate with a complete C# doc block wins. Its name and the block's full text
      // are returned, or null if none is found.
      if(FindDocNode(d) is ICSharpDocCommentBlock { } b && !b.GetXmlPsi().XmlFile.IsIncompleteDoc())
        return new FindExampleResult(d.DeclaredName, b.GetText());
    }

    return null;
  }
}
