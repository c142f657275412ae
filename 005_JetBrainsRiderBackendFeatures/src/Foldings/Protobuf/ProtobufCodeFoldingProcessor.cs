/*
 * Produces code folds that collapse the bodies of Protobuf message and enum declarations. As the
 * tree walk reaches each node, ProcessBeforeInterior sends Protobuf nodes through Accept to the
 * two Visit overrides. Both overrides hand the body and name to VisitDeclaration, which finds the
 * surrounding braces and adds one fold per declaration with the placeholder "{...}". The factory
 * builds a new processor for the Protobuf language, and the zone marker ties these parts to the
 * Protobuf language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Protobuf;
using JetBrains.MelbeTra.Psi.Protobuf.Parsing;
using JetBrains.MelbeTra.Psi.Protobuf.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.Foldings.Protobuf
{
  public class ProtobufCodeFoldingProcessor : TreeNodeVisitor<FoldingHighlightingConsumer>, ICodeFoldingProcessor
  {
    public bool InteriorShouldBeProcessed(ITreeNode element, FoldingHighlightingConsumer context)
    {
      // Every node's children are walked, so messages and enums nested inside other messages get
      // their own folds.
      return true;
    }

    public bool IsProcessingFinished(FoldingHighlightingConsumer context)
    {
      // The walk is never cut short; the whole file is always visited.
      return false;
    }

    public void ProcessBeforeInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
      if (element is IProtobufTreeNode protobufTreeNode)
        protobufTreeNode.Accept(this, context);
    }

    public void ProcessAfterInterior(ITreeNode element, FoldingHighlightingConsumer context)
    {
    }

    public override void VisitEnumDeclaration(IEnumDeclaration enumDeclarationParam, FoldingHighlightingConsumer context)
    {
      var body = enumDeclarationParam.Body;
      var nameIdentifier = enumDeclarationParam.Name;
      VisitDeclaration(body, nameIdentifier, context);
    }

    public override void VisitMessageDeclaration(IMessageDeclaration messageDeclarationParam,
      FoldingHighlightingConsumer context)
    {
      var body = messageDeclarationParam.Body;
      var nameIdentifier = messageDeclarationParam.Name;

      VisitDeclaration(body, nameIdentifier, context);
    }

    private static void VisitDeclaration(ITreeNode body, IIdentifier nameIdentifier, FoldingHighlightingConsumer context)
    {
      // A declaration without a body has nothing to fold.
      if (body is null)
        return;

      // Searches back from the body for the nearest LCURLY token; the fold's start is looked for
      // between the name and this brace.
      var previousBody = body.FindPreviousNode(node =>
      {
        return node.NodeType == ProtobufTokenType.LCURLY ? TreeNodeActionType.ACCEPT : TreeNodeActionType.CONTINUE;
      }).GetDocumentRange();

      var bodyStart = previousBody.TextRange.StartOffset;

      // Without a name there is no anchor for the fold's start, so no fold is added.
      if (nameIdentifier is null)
        return;

      var nameEnd = nameIdentifier.GetDocumentRange().TextRange.EndOffset;

      // The fold ends where the RCURLY token found after the body ends, so the closing brace is
      // hidden too.
      var nextBody = body.FindNextNode(node =>
        node.NodeType == ProtobufTokenType.RCURLY ? TreeNodeActionType.ACCEPT : TreeNodeActionType.CONTINUE).GetDocumentRange();
      
      // FindLastNewLineOffset is given the span from the end of the name to the opening brace, and
      // its result becomes the fold's start.
      var start = CodeFoldingUtil.FindLastNewLineOffset(previousBody.Document, nameEnd, bodyStart);
      // Only the start moves and the end stays at the closing brace; for example, a start of 12
      // with the brace at 40..41 gives a fold over 12..41.
      var range = nextBody.SetStartTo(start);
      context.AddDefaultPriorityFolding("MelbeTra Default Folding", range, "{...}");
    }
  }

  [Language(typeof(ProtobufLanguage))]
  internal class ProtobufCodeFoldingProcessorFactory : ICodeFoldingProcessorFactory
  {
    public ICodeFoldingProcessor CreateProcessor()
    {
      return new ProtobufCodeFoldingProcessor();
    }
  }


  [ZoneMarker]
  class ZoneMarker : IRequire<ILanguageProtobufZone> { }
}
