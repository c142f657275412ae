/*
 * Supplies syntax highlighting processors for JavaScript and TypeScript. The JavaScript processor
 * sorts token types into comments, strings, numbers and keywords, adding template string pieces to
 * strings and a set of contextual words to keywords. The TypeScript manager reuses the JavaScript
 * manager and only swaps in its own processor. That processor also marks unqualified built-in type
 * names in type positions with the keyword attribute, and then runs the normal token processing.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Daemon.SyntaxHighlighting;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.JavaScript.LanguageImpl;
using JetBrains.MelbeTra.Psi.JavaScript.LanguageImpl.TypeScript;
using JetBrains.MelbeTra.Psi.JavaScript.Parsing;
using JetBrains.MelbeTra.Psi.JavaScript.Tree.TypeScript;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.JavaScript
{
  [Language(typeof(JavaScriptLanguage))]
  internal class JavaScriptSyntaxHighlightingManager : SyntaxHighlightingManager
  {
    public override SyntaxHighlightingProcessor CreateProcessor()
    {
      return new JavaScriptSyntaxHighlightingProcessor();
    }
  }
  
  internal class JavaScriptSyntaxHighlightingProcessor : SyntaxHighlightingProcessor
  {
    /// <summary>
    /// Extra token types counted as keywords on top of whatever the base processor already reports.
    /// </summary>
    readonly NodeTypeSet KEYWORDS = new NodeTypeSet(
      JavaScriptTokenType.LET, JavaScriptTokenType.ASYNC, JavaScriptTokenType.AWAIT,
      JavaScriptTokenType.AS, JavaScriptTokenType.CALL, JavaScriptTokenType.IS,
      JavaScriptTokenType.OF, JavaScriptTokenType.STATIC
    );

    /// <summary>
    /// Every template string part counts as a string, so in a template such as `a${x}b` the literal
    /// pieces around the substitution are colored as strings.
    /// </summary>
    readonly NodeTypeSet STRINGS = new NodeTypeSet(
      JavaScriptTokenType.TEMPLATE_HEAD, JavaScriptTokenType.TEMPLATE_MIDDLE,
      JavaScriptTokenType.TEMPLATE_TAIL, JavaScriptTokenType.STRING_LITERAL,
      JavaScriptTokenType.NO_SUBSTITUTION_TEMPLATE
    );

    protected override bool IsBlockComment(TokenNodeType tokenType)
    {
      return tokenType == JavaScriptTokenType.C_STYLE_COMMENT;
    }

    protected override bool IsLineComment(TokenNodeType tokenType)
    {
      return tokenType == JavaScriptTokenType.END_OF_LINE_COMMENT;
    }

    protected override bool IsString(TokenNodeType tokenType)
    {
      return STRINGS[tokenType];
    }

    protected override bool IsKeyword(TokenNodeType tokenType)
    {
      return base.IsKeyword(tokenType) || KEYWORDS[tokenType];
    }

    protected override bool IsNumber(TokenNodeType tokenType)
    {
      return tokenType == JavaScriptTokenType.NUMERIC_LITERAL;
    }
  }

  [Language(typeof(TypeScriptLanguage))]
  internal class TypeScriptSyntaxHighlightingManager : JavaScriptSyntaxHighlightingManager
  {
    public override SyntaxHighlightingProcessor CreateProcessor()
    {
      return new TypeScriptSyntaxHighlightingProcessor();
    }
  }

  internal class TypeScriptSyntaxHighlightingProcessor : JavaScriptSyntaxHighlightingProcessor
  {
    private static readonly HashSet<string> ourBuiltInTypeNames = new HashSet<string>
      {"string", "number", "boolean", "symbol", "null", "undefined", "void", "never"};

    public override void ProcessBeforeInterior(ITreeNode element, IHighlightingConsumer context)
    {
      var token = element as ITokenNode;
      // The lookup goes from the identifier token to its parent identifier expression, then to the
      // reference name, then to the declared type usage that has that name; the highlighting is
      // added only when this chain yields a type usage.
      if (token?.GetTokenType() == JavaScriptTokenType.IDENTIFIER)
      {
        var tsTypeUsage = TsDeclaredTypeUsageNavigator
          .GetByModuleName(TsReferenceNameNavigator.GetByNameIdentifier(token.Parent as ITsIdentifierExpression));
        // For `let x: string` the usage has the short name string and no qualifier, so it is
        // highlighted; a qualified name such as `A.string` is skipped.
        if (tsTypeUsage != null && tsTypeUsage.ModuleName.Qualifier == null &&
            ourBuiltInTypeNames.Contains(tsTypeUsage.ModuleName.ShortName))
          context.AddHighlighting(new MelbeTraSyntaxHighlighting("MelbeTra Keyword",
            null, DaemonUtil.GetHighlightingRange(tsTypeUsage)));
      }
      // Base processing still runs for every element, including identifiers just highlighted here.
      base.ProcessBeforeInterior(element, context);
    }
  }
}
