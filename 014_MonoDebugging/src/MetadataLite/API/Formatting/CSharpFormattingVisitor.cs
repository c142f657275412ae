/*
 * Builds a C# spelling of a class type from its generic arguments. VisitClass returns a keyword
 * alias first when the options allow it. Otherwise it recurses up the declaring-type chain and
 * splits the flat argument list so that each enclosing type takes its own leading share. It then
 * adds the namespace, the short name and the arguments formatted through Visit. Finally it can
 * append the assembly name, which only the outermost type receives.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API.Formatting
{
  /// <summary>
  /// Formats types as C# writes them: aliases for the built-in types when asked, nested types
  /// joined with ".", generic arguments in angle brackets and no backtick arity.
  /// </summary>
  public class CSharpFormattingVisitor : TypeFormattingVisitorBase
  {
    /// <summary>
    /// Keyed by full name; FindAlias also requires IsCorLibType, so a same-named type outside
    /// corlib keeps its own name.
    /// </summary>
    private static readonly Dictionary<string, string> ourAliases = new()
    {
      { "System.Object", "object" }, { "System.String", "string" }, { "System.Boolean", "bool" },
      { "System.Char", "char" }, { "System.SByte", "sbyte" }, { "System.Byte", "byte" },
      { "System.Int16", "short" }, { "System.UInt16", "ushort" }, { "System.Int32", "int" },
      { "System.UInt32", "uint" }, { "System.Int64", "long" }, { "System.UInt64", "ulong" },
      { "System.Single", "float" }, { "System.Double", "double" }, { "System.Decimal", "decimal" },
      { "System.Void", "void" }
    };

    public CSharpFormattingVisitor([NotNull] ITypeFormattingOptions options) : base(options)
    {
    }

    /// <summary>The C# keyword for a built-in corlib type, else null.</summary>
    [CanBeNull]
    public static string FindAlias([NotNull] IMetadataTypeLite type) =>
      type.IsCorLibType && ourAliases.TryGetValue(type.FullName, out var alias) ? alias : null;

    protected override string VisitClass(IMetadataTypeLite classType, IMetadataTypeLite[] genericArguments)
    {
      // The alias returns early, so an aliased type never gets a namespace, arguments or assembly
      // name.
      if (Options.UseTypeAliases && FindAlias(classType) is { } alias)
        return alias;

      var builder = new StringBuilder();
      var declaringType = classType.DeclaringType;
      var ownArguments = genericArguments;
      if (declaringType != null)
      {
        var declaringCount = declaringType.GenericParameterCount;
        // Outer<T>.Inner<U> with arguments [int, string]: the declaring count is 1, so Outer
        // formats with [int] and Inner keeps [string]. The result is "Outer<int>.Inner<string>".
        builder.Append(VisitClass(declaringType, genericArguments.Take(declaringCount).ToArray())).Append('.');
        ownArguments = genericArguments.Skip(declaringCount).ToArray();
      }
      else if (Options.FullyQualifiedNames && classType.Namespace.Length > 0)
      {
        // Only a top-level type adds the namespace; a nested type gets it through the recursive
        // call for its declaring type.
        builder.Append(classType.Namespace).Append('.');
      }

      builder.Append(TrimApostrophe(classType.ShortName));
      if (ownArguments.Length > 0)
        builder.Append('<').Append(string.Join(", ", ownArguments.Select(Visit))).Append('>');
      // Limited to the outermost type so the assembly name appears once, at the end.
      if (Options.AssemblyQualification && declaringType == null && classType.Assembly != null)
        builder.Append(", ").Append(classType.Assembly.Name);
      return builder.ToString();
    }
  }
}
