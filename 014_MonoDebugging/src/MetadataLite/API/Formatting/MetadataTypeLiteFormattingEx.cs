/*
 * Extension entry points that format a type by creating a new visitor of the matching kind (CLR,
 * C# or stack trace) and visiting the type once, so no visitor state carries over between calls.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API.Formatting
{
  public static class MetadataTypeLiteFormattingEx
  {
    public static string FormatClr(this IMetadataTypeLite type, ITypeFormattingOptions options)
    {
      var clrFormatter = new ClrFormattingVisitor(options);
      return clrFormatter.Visit(type);
    }

    public static string FormatCSharp(this IMetadataTypeLite type, ITypeFormattingOptions options)
    {
      var csFormatter = new CSharpFormattingVisitor(options);
      return csFormatter.Visit(type);
    }

    public static string FormatForStackTrace(this IMetadataTypeLite type, bool useShortNames)
    {
      // With useShortNames true only the short name is printed, with no declaring-type prefix.
      var stackTraceFormatter = new StackTraceFormattingVisitor(useShortNames);
      return stackTraceFormatter.Visit(type);
    }
  }
}
