// Stand-in for the vendor platform's CSharpLiteralWrapperFactory: the value of a C# string literal
// token, with its escapes resolved (regular, verbatim and raw literals).
using System.Text.RegularExpressions;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util.Util.Literals;

namespace JetBrains.MelbeTra.Psi.CSharp.Util.Literals
{
  public static class CSharpLiteralWrapperFactory
  {
    public static ILiteralWrapper TryCreate(ITokenNode literal)
    {
      var text = literal.GetText();
      if (text.StartsWith("@\"") && text.EndsWith("\"") && text.Length >= 3) return new Wrapper(text.Substring(2, text.Length - 3).Replace("\"\"", "\""));
      if (text.StartsWith("\"\"\"") && text.EndsWith("\"\"\"") && text.Length >= 6) return new Wrapper(text.Substring(3, text.Length - 6));
      if (text.StartsWith("\"") && text.EndsWith("\"") && text.Length >= 2) return new Wrapper(Regex.Unescape(text.Substring(1, text.Length - 2)));
      return null;
    }

    private sealed class Wrapper(string value) : ILiteralWrapper
    {
      public string ToCompiledString() => value;
    }
  }
}
