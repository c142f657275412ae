/*
 * Highlights Visual Basic syntax through a processor created by the VB manager. The processor
 * supplies attribute IDs for comments, strings, preprocessor keywords, keywords and numbers. It
 * widens strings to include character literals, and keywords to include compound end tokens and
 * every keyword token type. Inactive preprocessor branches and preprocessor directives get their
 * own highlighting before the base handling is used.
 */
using JetBrains.Application.Settings;
using JetBrains.DocumentModel;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Daemon.SyntaxHighlighting;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.VB.Parsing;
using JetBrains.MelbeTra.Psi.VB.Tree;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Daemon.Syntax;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.VB
{
  [Language(typeof(VBLanguage))]
  internal class VbSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingProcessor CreateProcessor()
    {
      return new VbSyntaxHighlightingProcessor();
    }
  }

  public class VbSyntaxHighlightingProcessor : SyntaxHighlightingProcessor
  {
    protected override string LineCommentAttributeId => "MelbeTra Comment";
    protected override string StringAttributeId => "MelbeTra String";
    protected override string PreprocessorAttributeId => "MelbeTra Preprocessor Keyword";
    protected override string KeywordAttributeId => "MelbeTra Keyword";
    protected override string NumberAttributeId => "MelbeTra Number";

    public override void ProcessBeforeInterior(ITreeNode element, IHighlightingConsumer context)
    {
      // Inactive branches are checked first; for them and for directives, the base processing is
      // not called on this element.
      if (element is IInactivePreprocessorBranch)
      {
        // Trimming keeps the inactive highlight and its tooltip off the surrounding whitespace.
        DocumentRange range = element.GetDocumentRangeTrimWhiteSpaces();
        context.AddHighlighting(
          new MelbeTraSyntaxHighlighting(
            "MelbeTra Inactive Preprocessor Branch",
            Strings.InactivePreprocessorBranch_ToolTip, range));
      }
      else
      {
        if (element is IPreprocessorDirective)
        {
          DocumentRange range = element.GetDocumentRange();
          // The whole directive, not only its leading keyword, gets the keyword attribute over its
          // full untrimmed range.
          context.AddHighlighting(new MelbeTraSyntaxHighlighting(KeywordAttributeId, null, range));
        }
        else
        {
          base.ProcessBeforeInterior(element, context);
        }
      }
    }

    protected override bool IsString(TokenNodeType tokenType)
      => base.IsString(tokenType) || VBTokenType.CHAR_LITERAL == tokenType;

    protected override bool IsKeyword(TokenNodeType tokenType)
    {
      return base.IsKeyword(tokenType) ||
             VBTokenType.COMPOUND_END_TOKEN.Contains(tokenType) || tokenType is VBTokenType.KeywordTokenNodeType;
    }
  }
}
