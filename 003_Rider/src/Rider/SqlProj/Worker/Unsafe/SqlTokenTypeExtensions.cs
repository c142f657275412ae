/*
 * Tests a TSqlTokenType by comparing its integer value with the value UnsafeEnum returns for a
 * member name, so the names are resolved at run time, not from compiled enum constants.
 */
using System;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Rider.SqlProj.Worker.Unsafe.Utils;

namespace Rider.SqlProj.Worker.Unsafe;

public static class SqlTokenTypeExtensions
{
  private const string Go = "Go";
  /// <summary>
  /// The string must match the enum member's name exactly, with a capital S.
  /// </summary>
  private const string Whitespace = "WhiteSpace";

  public static bool IsGo(this TSqlTokenType tokenType)
  {
    return UnsafeEnum<TSqlTokenType>.GetValue(Go) == Convert.ToInt32(tokenType);
  }
  
  public static bool IsWhitespace(this TSqlTokenType tokenType)
  {
    return UnsafeEnum<TSqlTokenType>.GetValue(Whitespace) == Convert.ToInt32(tokenType);
  }
}
