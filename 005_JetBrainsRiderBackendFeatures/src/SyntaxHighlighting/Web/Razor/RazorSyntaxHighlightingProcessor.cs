/*
 * Highlights Razor files. It extends the HTML processor with Razor token colors, ranges over
 * embedded code, and tag-helper names. During the tree walk, the outermost Razor code node
 * triggers a scan of cached lexer tokens across its span, and a
 * RazorSyntaxHighlightingProcessorState gathers runs of code tokens into ranges.
 * ProcessAfterInterior keeps a depth counter in step with ProcessBeforeInterior. Every HTML tag is
 * also checked for tag-helper references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon.SyntaxHighlighting;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CachingLexers;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Html.Parsing;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.MelbeTra.Psi.Razor.Impl.Tree;
using JetBrains.MelbeTra.Psi.Razor.Parsing;
using JetBrains.MelbeTra.Psi.Razor.References;
using JetBrains.MelbeTra.Psi.Razor.Tree;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.Highlightings;
using JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Html;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Razor
{
  public class RazorSyntaxHighlightingProcessor : HtmlSyntaxHighlightingProcessor
  {
    #region Token highlighter stuff
    private readonly IRazorTokenNodeTypes myRazorTokenTypes;
    private readonly IReferenceProvider myReferenceProvider;
    private readonly CachingLexerService myCachingLexerService;
    /// <summary>
    /// Counts Razor code nodes that have been entered but not yet left. Tokens are scanned only at
    /// zero, so a nested code node is not scanned again inside its outer node's range.
    /// </summary>
    private int myCodeBlockDepth = 0;

    /// <summary>
    /// Razor token types that count as code in addition to every C# token type; a type left out of
    /// this list splits a code range.
    /// </summary>
    private IList<NodeType> AdditionalCodeTokenTypes { get; }

    private bool HighlightTransitionsOnly { get; }
    
    public RazorSyntaxHighlightingProcessor(IRazorTokenNodeTypes razorTokenTypes,
      IFile file,
      bool highlightTransitionsOnly) : base(razorTokenTypes)
    {
      this.myRazorTokenTypes = razorTokenTypes;
      this.myCachingLexerService = file.GetSolution().GetComponent<CachingLexerService>();
      // The cast requires the file to implement IFileImpl. The reference provider it yields is
      // later used to find tag-helper references.
      myReferenceProvider = ((IFileImpl) file).ReferenceProvider;
      HighlightTransitionsOnly = highlightTransitionsOnly;

      AdditionalCodeTokenTypes = new List<NodeType>
      {
        myRazorTokenTypes.RAZOR_TRANSITION,
        myRazorTokenTypes.RAZOR_KEYWORD,
        myRazorTokenTypes.RAZOR_TRANSITION_CODE,
        myRazorTokenTypes.RAZOR_CODE_OPENED_BRACKET,
        myRazorTokenTypes.RAZOR_CODE_CLOSED_BRACKET,
        myRazorTokenTypes.RAZOR_WRAPPER_CODE,
        myRazorTokenTypes.RAZOR_WRAPPER_OPENED_BRACKET,
        myRazorTokenTypes.RAZOR_WRAPPER_CLOSED_BRACKET,
        myRazorTokenTypes.RAZOR_SECTION_OPENED_BRACKET,
        myRazorTokenTypes.RAZOR_SECTION_CLOSED_BRACKET,
        myRazorTokenTypes.RAZOR_CODE,
        myRazorTokenTypes.RAZOR_IMPLICIT_CODE,
        myRazorTokenTypes.RAZOR_NAMESPACE_CODE,
        myRazorTokenTypes.RAZOR_WRAPPER_IMPLICIT_CODE
      };
    }

    /// <summary>
    /// For a qualifying Razor code node, the token scan runs only at depth zero, but the depth
    /// rises in every case; afterwards tag helpers are checked and the HTML base logic runs.
    /// </summary>
    public override void ProcessBeforeInterior(ITreeNode element, IHighlightingConsumer context)
    {
      if (IsRazorCodeRequiringHighlighting(element))
      {
        if (myCodeBlockDepth == 0)
        {
          ProcessTokens((IRazorCode) element, context);
        }
        myCodeBlockDepth++;
      }
      
      ProcessTagHelpers(element, context);
      
      base.ProcessBeforeInterior(element, context);
    }

    /// <summary>
    /// RazorCodeContainer nodes neither start a scan nor change the depth.
    /// </summary>
    private static bool IsRazorCodeRequiringHighlighting(ITreeNode element) => element is IRazorCode code && !(code is RazorCodeContainer);

    /// <summary>
    /// Feeds ProcessToken with the cached tokens, starting at the token at the node's start offset,
    /// using a fresh state, and then closes any range still open. Nothing is highlighted when there
    /// is no text control, source file or token buffer, or when the index is negative.
    /// </summary>
    private void ProcessTokens([NotNull] IRazorCode node, [NotNull] IHighlightingConsumer context)
    {
      var textControl = node.GetTextControl();
      if (textControl == null)
        return;

      var sourceFile = node.GetSourceFile();
      if (sourceFile == null)
        return;

      var cachingLexer = myCachingLexerService.GetCachingLexer(textControl, sourceFile);
      var buffer = cachingLexer?.TokenBuffer;
      if (buffer == null)
        return;

      var index = buffer.FindTokenAt(node.GetDocumentStartOffset().Offset);
      if (index < 0)
        return;

      var current = index;
      RazorSyntaxHighlightingProcessorState highlightingState = new RazorSyntaxHighlightingProcessorState();

      var document = node.GetDocumentRange().Document;
      int tokenEnd;
      // The first token is always processed. Example: a node spanning 10–20 with tokens 8–12,
      // 12–15 and 15–21 processes all three and stops after the token that ends at 21.
      do
      {
        var token = buffer[current];
        ProcessToken(document, buffer, token, context, highlightingState);
        current++;
        tokenEnd = token.End;
      } while (tokenEnd < node.GetDocumentEndOffset().Offset);

      ProcessEndOfRazorCode(document, context, highlightingState);
    }

    /// <summary>
    /// Decrements the depth for the same node kinds that ProcessBeforeInterior incremented.
    /// </summary>
    public override void ProcessAfterInterior(ITreeNode element, IHighlightingConsumer context)
    {
      if (IsRazorCodeRequiringHighlighting(element))
      {
        myCodeBlockDepth--;
      }
    }

    /// <summary>
    /// A code token either opens a range or extends the open one to its own end. Whitespace
    /// containing a line break closes the open range; other whitespace is skipped, so the range
    /// continues across it. Any non-code token also closes the range. Example: code tokens A, B, C
    /// with only spaces between them give one range from A to C; a newline between B and C gives
    /// two ranges.
    /// </summary>
    private void ProcessToken(IDocument document, [NotNull] TokenBuffer buffer, Token token, [NotNull] IHighlightingConsumer context, RazorSyntaxHighlightingProcessorState state)
    {
      if (IsWhitespace(token))
      {
        if (HasNewLine(buffer, token) && state.CanAddHighlighting)
        {
          state.AddCodeHighlighting(document, context);
        }

        return;
      }

      if (IsCodeBlockPart(token))
      {
        if (!state.CanAddHighlighting)
        {
          state.InitializeRange(token.Start, token.End);
        }
        else
        {
          state.ExtendRange(token.End);
        }
      }
      else
      {
        if (state.CanAddHighlighting)
        {
          state.AddCodeHighlighting(document, context);
        }
      }
    }

    private static bool IsWhitespace(Token token) => token.Type?.IsWhitespace == true;

    /// <summary>
    /// Flushes a range left open when the node ends on a code token, because no later token would
    /// close it.
    /// </summary>
    private void ProcessEndOfRazorCode([NotNull] IDocument document, [NotNull] IHighlightingConsumer context, RazorSyntaxHighlightingProcessorState state)
    {
      if (state.CanAddHighlighting)
      {
        state.AddCodeHighlighting(document, context);
      }
    }

    private static IEnumerable<char> GetTokenChars(TokenBuffer buffer, Token token) => Enumerable.Range(token.Start, token.End - token.Start).Select(it => buffer.Buffer[it]);

    /// <summary>
    /// Either CR or LF counts, so CR, LF and CRLF endings all split ranges.
    /// </summary>
    private static bool HasNewLine(TokenBuffer buffer, Token token) => GetTokenChars(buffer, token).Any(c => c == '\n' || c == '\r');

    private bool IsCodeBlockPart(Token token) => token.Type is ICSharpTokenNodeType || AdditionalCodeTokenTypes.Contains(token.Type);

    /// <summary>
    /// Code-block tags (Razor brackets, transitions, wrapper implicit code and block markup
    /// delimiters) are checked first, so they keep their color in transitions-only mode.
    /// </summary>
    public override string GetAttributeId(TokenNodeType tokenType)
    {
      if (IsCodeBlockTag(tokenType))
        return "MelbeTra Razor Code Block Tag";
      
      if (HighlightTransitionsOnly)
        return null;
      
      return base.GetAttributeId(tokenType);
    }
    #endregion

    #region TagHelper stuff
    /// <summary>
    /// Colors the start tag name, the end tag name when a footer exists, and each attribute name
    /// that is itself a tag-helper reference. Attributes are examined only when the tag itself
    /// qualifies.
    /// </summary>
    private void ProcessTagHelpers(ITreeNode element, IHighlightingConsumer context)
    {
      if (element is IHtmlTag tag && IsTagHelper(tag))
      {
        var start = tag.Header.TagNameToken.GetDocumentRange();
        context.AddHighlighting(new RazorIdentifierHighlighting("MelbeTra Razor Tag Helper Element", start));
        
        if (tag.Footer != null)
        {
          var end = tag.Footer.TagNameToken.GetDocumentRange();
          context.AddHighlighting(new RazorIdentifierHighlighting("MelbeTra Razor Tag Helper Element", end));
        }
 
        foreach (var attribute in tag.Attributes)
        {
          var nameElement = attribute.NameElement;
          if (IsTagHelper(nameElement))
          {
            var attrRange = nameElement.GetDocumentRange();
            context.AddHighlighting(new RazorIdentifierHighlighting("MelbeTra Razor Tag Helper Attribute", attrRange));
          }
        }
      }
    }
      
    /// <summary>
    /// Looks only at the first tag-helper reference on the node, and returns true when it resolves
    /// with no error or resolves dynamically. A node without such a reference gives false.
    /// </summary>
    private bool IsTagHelper([CanBeNull] ITreeNode element)
    {
      var references = element.GetReferences(myReferenceProvider);
      var reference = references.OfType<IRazorTagHelperRelatedReference>().FirstOrDefault();
      if (reference == null)
        return false;
      
      var resolveErrorType = reference.Resolve().ResolveErrorType;
      return resolveErrorType == ResolveErrorType.OK || resolveErrorType == ResolveErrorType.DYNAMIC;
    }
    #endregion

    /// <summary>
    /// Razor comment start and end tokens are colored as line comments, in addition to the base
    /// line-comment types.
    /// </summary>
    protected override bool IsLineComment(TokenNodeType tokenType) => base.IsLineComment(tokenType) 
                                                                      || tokenType == myRazorTokenTypes.RAZOR_COMMENT_START
                                                                      || tokenType == myRazorTokenTypes.RAZOR_COMMENT_END;

    protected override bool IsKeyword(TokenNodeType tokenType) => tokenType == myRazorTokenTypes.RAZOR_KEYWORD || base.IsKeyword(tokenType);

    private bool IsCodeBlockTag(TokenNodeType tokenType) => 
      myRazorTokenTypes.LeftBracketTypesSet[tokenType] ||
      myRazorTokenTypes.RightBracketTypesSet[tokenType] ||
      tokenType == myRazorTokenTypes.RAZOR_TRANSITION ||
      tokenType == myRazorTokenTypes.RAZOR_WRAPPER_IMPLICIT_CODE ||
      tokenType == myRazorTokenTypes.RAZOR_BLOCK_MARKUP_START ||
      tokenType == myRazorTokenTypes.RAZOR_BLOCK_MARKUP_END;

    protected override string KeywordAttributeId => "MelbeTra Razor Keyword";
  }
}
