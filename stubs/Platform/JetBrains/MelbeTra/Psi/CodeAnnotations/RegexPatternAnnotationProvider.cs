// Stand-in for the vendor platform's RegexPatternAnnotationProvider: tells the argument of a call
// that takes a regular expression pattern (here, the first argument of a new Regex).
using JetBrains.MelbeTra.Psi.CSharp.Tree;

namespace JetBrains.MelbeTra.Psi.CodeAnnotations
{
  public class RegexPatternAnnotationProvider
  {
    public bool IsPatternArgument(ICSharpArgument argument) =>
      argument.Parent is IObjectCreationExpression creation && creation.TypeName?.ShortName == "Regex" &&
      creation.Arguments.Count > 0 && creation.Arguments[0] == argument;
  }
}
