/*
 * Highlights ASP.NET markup by reusing the HTML highlighting processor and adding handling for ASP
 * delimiters. The manager only supports building the stage process directly, with the processor in
 * transitions-only mode, and throws if asked for a bare processor. In that mode the processor
 * gives ASP block delimiters the block tag attribute and gives every other token no attribute.
 * Outside that mode, the other tokens fall back to the HTML attribute IDs.
 */
using System;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Asp;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Asp.Parsing;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Html;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Asp
{
  [Language(typeof(AspLanguage))]
  internal class AspSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    private readonly IAspTokenNodeTypes myTokenNodeTypes;

    public AspSyntaxHighlightingManager(IAspTokenNodeTypes tokenNodeTypes)
    {
      myTokenNodeTypes = tokenNodeTypes;
    }

    public override SyntaxHighlightingStageProcess CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings, IFile getPrimaryPsiFile)
    {
      // True selects transitions-only mode, so this stage colors only the ASP delimiters.
      var processor = new AspSyntaxHighlightingProcessor(myTokenNodeTypes, true);
      return new SyntaxHighlightingStageProcess(process, settings, getPrimaryPsiFile, processor);
    }

    public override SyntaxHighlightingProcessor CreateProcessor()
    {
      throw new InvalidOperationException();
    }
  }

  public class AspSyntaxHighlightingProcessor : HtmlSyntaxHighlightingProcessor
  {
    private readonly IAspTokenNodeTypes myAspTokenTypes;

    public bool TransitionsOnly { get; }

    public AspSyntaxHighlightingProcessor(IAspTokenNodeTypes aspTokenTypes, bool transitionsOnly)
      : base(aspTokenTypes)
    {
      myAspTokenTypes = aspTokenTypes;
      TransitionsOnly = transitionsOnly;
    }

    public override string GetAttributeId(TokenNodeType tokenType)
    {
      // The delimiter test runs before the mode check, so delimiters keep their attribute even in
      // transitions-only mode; a substitution start gets the block tag attribute, while a plain
      // HTML token gets null.
      if (IsAspBlock(tokenType))
      {
        return "MelbeTra ASP.NET Block Tag";
      }
      if (TransitionsOnly)
      {
        return null;
      }
      return base.GetAttributeId(tokenType);
    }

    private bool IsAspBlock(NodeType tokenType)
    {
      // Token types are compared by instance identity.
      return myAspTokenTypes.CodeBlocksStart[tokenType] ||
             ReferenceEquals(tokenType, myAspTokenTypes.ASP_DIRECTIVE_START) ||
             ReferenceEquals(tokenType, myAspTokenTypes.ASP_SUBSTITUTION_START) ||
             ReferenceEquals(tokenType, myAspTokenTypes.ASP_BLOCK_END);
    }

    protected override bool IsLineComment(TokenNodeType tokenType)
    {
      return base.IsLineComment(tokenType) || ReferenceEquals(tokenType, myAspTokenTypes.ASP_COMMENT_START) ||
             ReferenceEquals(tokenType, myAspTokenTypes.ASP_COMMENT_END);
    }
  }
}
