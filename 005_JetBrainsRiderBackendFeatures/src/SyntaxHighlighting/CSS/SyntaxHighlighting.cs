/*
 * Registers a CSS syntax highlighting manager whose processor treats constant literal tokens as
 * keywords, in addition to the tokens the base processor already classifies as keywords.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Css;
using JetBrains.MelbeTra.Psi.Css.Parsing;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Services;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.CSS
{
  [Language(typeof(CssLanguage))]
  internal class CssSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingProcessor CreateProcessor()
    {
      return new CssSyntaxHighlightingProcessor();
    }
  }

  internal class CssSyntaxHighlightingProcessor : SyntaxHighlightingProcessor
  {
    protected override bool IsKeyword(TokenNodeType tokenType)
    {
      // The base check runs first, so the literal test can only widen the set of keywords and
      // never narrow it.
      return base.IsKeyword(tokenType) || tokenType.IsConstantLiteral;
    }
  }
}
