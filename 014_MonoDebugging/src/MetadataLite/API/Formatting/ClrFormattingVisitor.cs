/*
 * Builds CLR-style names for class types. A Nullable is printed like any other generic class, from
 * its own generic arguments. Declaring types are formatted recursively with no arguments, so the
 * bracketed argument list appears once, after the innermost name.
 */
using System.Linq;
using System.Text;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API.Formatting
{
  /// <summary>
  /// Formats types as the CLR names them: nested types joined with "+", the backtick arity kept and
  /// generic arguments in square brackets.
  /// </summary>
  public class ClrFormattingVisitor : TypeFormattingVisitorBase
  {
    public ClrFormattingVisitor([NotNull] ITypeFormattingOptions options) : base(options)
    {
    }

    protected override string VisitNullable(IMetadataTypeLite nullableType, IMetadataTypeLite underlyingType) =>
      VisitClass(nullableType, nullableType.GenericArguments);

    protected override string VisitClass(IMetadataTypeLite classType, IMetadataTypeLite[] genericArguments)
    {
      var builder = new StringBuilder();
      var declaringType = classType.DeclaringType;
      // A nested type is the declaring type's name, then '+', then the nested type's own short
      // name, with no namespace repeated.
      if (declaringType != null)
        builder.Append(VisitClass(declaringType, new IMetadataTypeLite[0])).Append('+').Append(classType.ShortName);
      else
        builder.Append(Options.FullyQualifiedNames ? classType.FullName : classType.ShortName);

      // Brackets appear only for constructed generics, so passed arguments are dropped for any
      // type that is not constructed.
      if (genericArguments.Length > 0 && classType.IsConstructedGenericType)
        builder.Append('[').Append(string.Join(",", genericArguments.Select(Visit))).Append(']');
      // Only the outermost call appends the assembly, so it is never repeated within a nested
      // name.
      if (Options.AssemblyQualification && declaringType == null && classType.Assembly != null)
        builder.Append(", ").Append(classType.Assembly.Name);
      return builder.ToString();
    }
  }
}
