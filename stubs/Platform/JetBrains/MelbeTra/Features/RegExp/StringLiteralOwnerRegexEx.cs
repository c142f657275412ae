// Stand-in for the vendor platform's regular expression features: whether a string literal is a
// pattern of a regular expression, with the options written beside it.
using System;
using System.Text.RegularExpressions;
using JetBrains.MelbeTra.Psi.CodeAnnotations;
using JetBrains.MelbeTra.Psi.CSharp.Tree;

namespace JetBrains.MelbeTra.Features.RegExp
{
  public static class StringLiteralOwnerRegexEx
  {
    public static bool IsRegularExpressionPattern(this IStringLiteralOwner literal, RegexPatternAnnotationProvider provider, out RegexOptions options)
    {
      options = RegexOptions.None;
      if (literal.Parent is not ICSharpArgument argument || !provider.IsPatternArgument(argument)) return false;
      var arguments = ((IObjectCreationExpression)argument.Parent).Arguments;
      if (arguments.Count < 2) return true;
      foreach (var part in arguments[1].GetText().Split('|'))
        if (Enum.TryParse<RegexOptions>(part.Trim().Substring(part.Trim().LastIndexOf('.') + 1), out var option))
          options |= option;
      return true;
    }
  }
}
