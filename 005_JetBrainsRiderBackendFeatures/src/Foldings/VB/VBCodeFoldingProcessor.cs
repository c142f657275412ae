/*
 * Produces VB folds for method bodies, class and module bodies, namespaces, import sections and
 * XML doc comments. ProcessBeforeInterior sends each VB node through Accept to the Visit
 * overrides, and every node's children are walked. For methods, classes and modules, the fold
 * starts at an offset found between the end of the name and the start of the block or body. A
 * method's fold ends at its End statement, and a class or module fold ends at the end of its body.
 * The enum and constructor overrides are empty, so this processor adds no fold for those
 * declarations.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.VB.Tree;

namespace JetBrains.Rider.Backend.Features.Foldings.VB
{
  internal class VBCodeFoldingProcessor : TreeNodeVisitor<FoldingHighlightingConsumer>, ICodeFoldingProcessor
  {

    public bool InteriorShouldBeProcessed(ITreeNode element, FoldingHighlightingConsumer context)
    {
      return true;
    }

    public bool IsProcessingFinished(FoldingHighlightingConsumer context)
    {
      return false;
    }

    public void ProcessBeforeInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
      if (element is IVBTreeNode vbTreeNode)
        vbTreeNode.Accept(this, context);
    }

    public void ProcessAfterInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
    }


    public override void VisitMethodDeclaration(IMethodDeclaration methodDeclarationParam, FoldingHighlightingConsumer context)
    {
      // Any missing part (End statement, block or name) means no fold is added.
      var endDeclaration = methodDeclarationParam.EndDeclaration;
      if (endDeclaration is null)
        return;
      // The End statement's range supplies the fold's end, so the fold hides everything up to and
      // including it.
      var decendDeclarationRange = endDeclaration.GetDocumentRange();
      var block = methodDeclarationParam.Block;
      if (block is null)
        return;
      var blockStart = block.GetDocumentRange().TextRange.StartOffset;
      var methodNameIdentifier = methodDeclarationParam.Name;
      if (methodNameIdentifier is null)
        return;
      var methodNameEnd = methodNameIdentifier.GetDocumentRange().TextRange.EndOffset;
      // FindLastNewLineOffset is given the span from the end of the method name to the start of
      // the block, and its result becomes the fold's start.
      var start = CodeFoldingUtil.FindLastNewLineOffset(decendDeclarationRange.Document, methodNameEnd, blockStart);
      // For example, a start of 20 with the End statement at 90..97 gives a fold over 20..97.
      var range = decendDeclarationRange.SetStartTo(start);
      context.AddDefaultPriorityFolding("MelbeTra Default Folding", range, "...");
    }

    /// <summary>
    /// Left empty, so this processor adds no enum folds.
    /// </summary>
    public override void VisitEnumDeclaration(IEnumDeclaration enumDeclarationParam, FoldingHighlightingConsumer context)
    {
    }

    /// <summary>
    /// Left empty, so this processor adds no constructor folds.
    /// </summary>
    public override void VisitConstructorDeclaration(IConstructorDeclaration constructorDeclarationParam, FoldingHighlightingConsumer context)
    {
    }


    public override void VisitDocCommentBlockNode(IDocCommentBlock xmlDoc, FoldingHighlightingConsumer context)
    {
      // XML doc comment blocks are folded by the shared CodeFoldingUtil helper.
      CodeFoldingUtil.AddXmlDocCommentFolding(context, xmlDoc);
    }
    public override void VisitModuleDeclaration(IModuleDeclaration moduleDeclarationParam, FoldingHighlightingConsumer context)
    {
      VisitClassLikeDeclaration1(moduleDeclarationParam, context);
    }

    public override void VisitVBNamespaceDeclaration(IVBNamespaceDeclaration vBNamespaceDeclarationParam, FoldingHighlightingConsumer context)
    {
      var nsDeclaration = vBNamespaceDeclarationParam.GetDocumentRange();
      // The fold starts one character past the keyword; for "Namespace Foo" at offset 0 the
      // keyword ends at 9, so the fold starts at 10 and "Foo" is replaced by the placeholder
      // "Foo...".
      var newStart = vBNamespaceDeclarationParam.NamespaceKeyword.GetDocumentRange().TextRange.EndOffset + 1;
      var range = nsDeclaration.SetStartTo(newStart);
      context.AddDefaultPriorityFolding("MelbeTra Default Folding", range, $"{vBNamespaceDeclarationParam.ShortName}...");
    }

    public override void VisitImportDirectivesSection(IImportDirectivesSection importDirectivesSectionParam, FoldingHighlightingConsumer context)

    {
      var importDirectiveRange = importDirectivesSectionParam.GetDocumentRange();

      // An import section that sits on one line gets no fold.
      if (!CodeFoldingUtil.HasNewLine(importDirectiveRange))
        return;
      // extend like in Java. #(RIDER-3103) Extend import directives folding
      var importFolding = importDirectiveRange.ExtendLeft(-"Imports ".Length);
      // ExtendLeft with a negative length moves the start right by 8, the length of "Imports ", so
      // the first keyword stays visible; for example, a section at 0..60 is folded over 8..60.
      context.AddDefaultPriorityFolding($"MelbeTra Imports Folding", importFolding, "...");
    }

    public override void VisitClassDeclaration(IClassDeclaration classDeclarationParam, FoldingHighlightingConsumer context)
    {
      VisitClassLikeDeclaration1(classDeclarationParam, context);
    }

    /// <summary>
    /// Shared by classes and modules. Unlike the method fold, this one ends at the end of the
    /// body's own range, not at an End statement.
    /// </summary>
    private static void VisitClassLikeDeclaration1(IClassLikeDeclaration moduleDeclarationParam, FoldingHighlightingConsumer context)
    {
      var body = moduleDeclarationParam.Body;
      if (body is null)
        return;
      var classBodyRange = body.GetDocumentRange();
      var classBodyStart = classBodyRange.TextRange.StartOffset;
      var cNameIdentifier = moduleDeclarationParam.Name;
      if (cNameIdentifier is null)
        return;
      var cNameEnd = cNameIdentifier.GetDocumentRange().TextRange.EndOffset;
      // The search span runs from the end of the type name to the start of the body, and the
      // result becomes the fold's start.
      var start = CodeFoldingUtil.FindLastNewLineOffset(classBodyRange.Document, cNameEnd, classBodyStart);
      var range = classBodyRange.SetStartTo(start);
      
      context.AddDefaultPriorityFolding("MelbeTra Default Folding", range, "...");
    }
  }

  [Language(typeof(VBLanguage))]
  internal class VBCodeFoldingProcessorFactory : ICodeFoldingProcessorFactory
  {
    public ICodeFoldingProcessor CreateProcessor()
    {
      // A new processor is built for each request, and this one holds no state between calls.
      return new VBCodeFoldingProcessor();
    }
  }

  /// <summary>
  /// Ties this namespace's components to the VB language zone.
  /// </summary>
  [ZoneMarker]
  class ZoneMarker : IRequire<ILanguageVBZone> { }
}
