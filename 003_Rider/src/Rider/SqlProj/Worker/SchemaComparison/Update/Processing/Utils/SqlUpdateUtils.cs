/*
 * Helpers that inspect parsed T-SQL fragments, mainly to find where a column or constraint
 * definition ends inside its surrounding list so text can be placed at that boundary.
 */
using System.Collections.Generic;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils
{
  public static class SqlUpdateUtils
  {
    public static bool IsColumnDefinition(TSqlFragment fragment) => fragment is ColumnDefinition;
    public static bool IsConstraintDefinition(TSqlFragment fragment) => fragment is ConstraintDefinition;

    /// <remarks>
    /// Example of code fragment.
    /// Should find offset of parenthesis: gen_1 INT NOT NULL ++>(<++, gen_2 INT NOT NULL ++>)<++
    /// </remarks>
    public static int CalculateDefinitionLastTokenOffset(TSqlFragment fragment)
    {
      // Every other fragment kind gets -1, the same sentinel returned when no boundary token is
      // found.
      if (fragment is ColumnDefinition or ConstraintDefinition)
        return CalculateLastTokenOffset(fragment);

      return -1;
    }

    private static int CalculateLastTokenOffset(TSqlFragment fragment)
    {
      var tokenStream = fragment.ScriptTokenStream;
      // Scanning starts just past the fragment's own last token, so commas or parentheses inside
      // the definition itself are never matched.
      var startIndex = fragment.LastTokenIndex + 1;

      // Example: in "a INT, b INT)", if INT at offset 2 is the definition's last token, the comma
      // at offset 5 is found and 6 is returned. For "b INT )" the parenthesis is found, but the
      // offset of the token right after INT, the space, is returned.
      var token = FindToken(tokenStream, startIndex, IsCommaOrRightParenthesis);

      // No comma and no ")"
      if (token is null)
        return -1;

      // ")". Offset right after the definition
      if (token.TokenType != TSqlTokenType.Comma)
        return tokenStream[startIndex].Offset;

      // ",". Found comma token offset
      return token.Offset + token.Text.Length;
    }

    /// <summary>
    /// Returns the first matching token at or after startIndex, or null when the stream runs out
    /// first. A startIndex at or past Count gives null at once.
    /// </summary>
    private static TSqlParserToken FindToken(IList<TSqlParserToken> tokenStream, int startIndex, System.Func<TSqlParserToken, bool> match)
    {
      for (var t = startIndex; t < tokenStream.Count; t++)
      {
        if (match(tokenStream[t]))
          return tokenStream[t];
      }

      return null;
    }

    private static bool IsCommaOrRightParenthesis(TSqlParserToken token)
    {
      var tokenType = token.TokenType;
      return tokenType == TSqlTokenType.Comma ||
             tokenType == TSqlTokenType.RightParenthesis;
    }
  }
}
