/*
 * Formats a method as text in three styles: C# display, the Mono runtime's colon-separated form
 * and stack-trace form. The first two share FormatInternal, which writes the owner type, a
 * separator, the name, an optional generic argument list and parenthesised parameter types, using
 * a caller-supplied type formatter. The stack-trace form follows the same steps but uses square
 * brackets for generic arguments and adds parameter names.
 */
using System;
using System.Linq;
using System.Text;
using JetBrains.Util;

namespace Mono.Debugging.MetadataLite.API.Formatting
{
  public static class MetadataMethodTypeLiteFormattingEx
  {
    public static string FormatCSharp(this IMetadataMethodLite method, IMethodFormattingOptions options)
    {
      // This overwrites the separator on the caller's options object, so the change remains after
      // the method returns.
      options.ArgumentsSeparator = ", ";
      return method.FormatInternal(options, (x, opts) => x.FormatCSharp(opts));
    }

    public static string FormatMonoCLR(this IMetadataMethodLite method)
    {
      // A comma without a space and a colon between type and method, so N.Foo.Bar taking two
      // parameters prints as N.Foo:Bar (A,B), with A and B as the runtime visitor formats them.
      var options = new MethodFormattingOptions
      {
        ArgumentsSeparator = ",",
        IgnoreGenericSubstitution = false,
        IgnoreParameters = false,
        FullyQualifiedNames = true,
        TypeMethodSeparator = ":",
        UseTypeAliases = true
      };
      return method.FormatInternal(options, MonoRuntimeTypeFormattingVisitor.Format);
    }

    public static string FormatInternal(this IMetadataMethodLite method,
      IMethodFormattingOptions options, Func<IMetadataTypeLite, ITypeFormattingOptions, string> typeFormatter)
    {
      var stringBuilder = new StringBuilder();

      // The local function closes over stringBuilder, typeFormatter and options and always appends
      // the brackets; the caller decides whether to call it.
      void AddGenericParametersPresentationIfNeeded(IMetadataTypeLite[] genericParameters)
      {
        stringBuilder.Append("<");
        stringBuilder.AppendDelimited(genericParameters, x => typeFormatter(x, options), ", ");
        stringBuilder.Append(">");
      }

      // With IgnoreGenericSubstitution the generic definition of the owner is printed instead of
      // the constructed type with concrete arguments.
      IMetadataTypeLite methodDeclaringType = options.IgnoreGenericSubstitution ? method.OwnerType.GetGenericTypeDefinition() : method.OwnerType;
      string typeName = typeFormatter(methodDeclaringType, options);

      stringBuilder.Append(typeName);
      stringBuilder.Append(options.TypeMethodSeparator + method.Name);

      if (method.IsGenericMethod)
      {
        AddGenericParametersPresentationIfNeeded(options.IgnoreGenericSubstitution ? method.GetGenericDefinition().GenericArguments : method.GenericArguments);
      }

      // The parameter list, including the space and parentheses before it, is left out entirely.
      if (options.IgnoreParameters)
      {
        return stringBuilder.ToString();
      }

      // The space before the parenthesis belongs to this format; FormatAsStackTrace has none.
      stringBuilder.Append(" (");
      stringBuilder.AppendDelimited(method.Parameters, x => typeFormatter(x.Type, options), options.ArgumentsSeparator);
      stringBuilder.Append(")");

      return stringBuilder.ToString();
    }

    public static string FormatAsStackTrace(this IMetadataMethodLite method)
    {
      // These options feed only the IgnoreGenericSubstitution checks, the default "." separator
      // and IgnoreParameters, which stays false; type names come from FormatForStackTrace instead.
      var options = new MethodFormattingOptions
      {
        UseTypeAliases = true,
        IgnoreGenericSubstitution = true,
        FullyQualifiedNames = true
      };

      var stringBuilder = new StringBuilder();

      void AddGenericParametersPresentationIfNeeded(IMetadataTypeLite[] genericParameters)
      {
        stringBuilder.Append("[");
        stringBuilder.AppendDelimited(genericParameters, x => x.FormatForStackTrace(false), ",");
        stringBuilder.Append("]");
      }

      // IgnoreGenericSubstitution is fixed to true above, so both the owner and the method's
      // generic arguments come from their definitions.
      IMetadataTypeLite methodDeclaringType = options.IgnoreGenericSubstitution ? method.OwnerType.GetGenericTypeDefinition() : method.OwnerType;
      string typeName = methodDeclaringType.FormatForStackTrace(false);

      stringBuilder.Append(typeName);
      stringBuilder.Append(options.TypeMethodSeparator + method.Name);

      if (method.IsGenericMethod)
      {
        AddGenericParametersPresentationIfNeeded(options.IgnoreGenericSubstitution ? method.GetGenericDefinition().GenericArguments : method.GenericArguments);
      }

      if (options.IgnoreParameters)
      {
        return stringBuilder.ToString();
      }

      stringBuilder.Append("(");
      // Each parameter is its type's short-name form, a space and the parameter name.
      string[] parameters = method.Parameters.Select(x => x.Type.FormatForStackTrace(true) + " " + x.Name).ToArray();
      stringBuilder.AppendDelimited(parameters, ", ");
      stringBuilder.Append(")");

      return stringBuilder.ToString();
    }
  }
}
