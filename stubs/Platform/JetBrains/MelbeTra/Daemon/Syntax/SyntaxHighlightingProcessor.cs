// Stand-in for the vendor platform's SyntaxHighlightingProcessor: walks a file's tree and highlights
// each token by the kind of its token type (comments, strings, keywords, numbers, preprocessor
// directives), with the attribute id that a language's processor gives each kind.
using JetBrains.MelbeTra.Daemon.SyntaxHighlighting;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Daemon.Syntax
{
  public class SyntaxHighlightingProcessor : IRecursiveElementProcessor<IHighlightingConsumer>
  {
    public virtual bool InteriorShouldBeProcessed(ITreeNode element, IHighlightingConsumer context) => true;

    public virtual bool IsProcessingFinished(IHighlightingConsumer context) => false;

    public virtual void ProcessBeforeInterior(ITreeNode element, IHighlightingConsumer context)
    {
      if (element is not ITokenNode token) return;
      var attributeId = GetAttributeId(token.GetTokenType());
      if (attributeId != null)
        context.AddHighlighting(new MelbeTraSyntaxHighlighting(attributeId, null, token.GetDocumentRange()));
    }

    public virtual void ProcessAfterInterior(ITreeNode element, IHighlightingConsumer context)
    {
    }

    /// <summary>The attribute id of a token of the type, or null for one that is not highlighted.</summary>
    public virtual string GetAttributeId(TokenNodeType tokenType)
    {
      if (tokenType == null) return null;
      if (IsLineComment(tokenType)) return LineCommentAttributeId;
      if (IsBlockComment(tokenType)) return BlockCommentAttributeId;
      if (IsString(tokenType)) return StringAttributeId;
      if (IsKeyword(tokenType)) return KeywordAttributeId;
      if (IsNumber(tokenType)) return NumberAttributeId;
      if (IsPreprocessor(tokenType)) return PreprocessorAttributeId;
      return null;
    }

    protected virtual bool IsLineComment(TokenNodeType tokenType) => tokenType.IsComment;
    protected virtual bool IsBlockComment(TokenNodeType tokenType) => false;
    protected virtual bool IsString(TokenNodeType tokenType) => tokenType.IsStringLiteral;
    protected virtual bool IsKeyword(TokenNodeType tokenType) => tokenType.IsKeyword;
    protected virtual bool IsNumber(TokenNodeType tokenType) => tokenType.IsConstantLiteral;
    protected virtual bool IsPreprocessor(TokenNodeType tokenType) => false;

    protected virtual string LineCommentAttributeId => "MelbeTra Comment";
    protected virtual string BlockCommentAttributeId => "MelbeTra Comment";
    protected virtual string StringAttributeId => "MelbeTra String";
    protected virtual string KeywordAttributeId => "MelbeTra Keyword";
    protected virtual string NumberAttributeId => "MelbeTra Number";
    protected virtual string PreprocessorAttributeId => "MelbeTra Preprocessor Keyword";
  }
}
