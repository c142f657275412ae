/*
 * Formats types the way the Mono runtime names them. Primitive aliases use the runtime's lowercase
 * spelling, nested types are joined to their declaring type with "/", and generic arguments follow
 * the backtick arity in angle brackets. Instances come only from the static Format, one per call.
 * VisitClass recurses up the declaring chain and splits the flat generic argument list between the
 * levels.
 */
using System;
using System.Linq;
using System.Text;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API.Formatting
{
  public class MonoRuntimeTypeFormattingVisitor : TypeFormattingVisitorBase
  {
    private MonoRuntimeTypeFormattingVisitor([NotNull] ITypeFormattingOptions options) : base(options)
    {
    }

    protected override string VisitClass(IMetadataTypeLite classType, IMetadataTypeLite[] genericArguments)
    {
      if (FindAlias(classType, out string alias))
      {
        return alias;
      }

      var typeName = new StringBuilder();

      IMetadataTypeLite declaringType = classType.DeclaringType;

      var argumentsOfCurrentType = genericArguments;
      if (declaringType != null)
      {
        // The first GenericParameterCount of the declaring type's arguments belong to it, and the
        // rest to this type; for Outer`1 containing Inner with two total parameters and arguments
        // [A, B], Outer gets [A] and Inner gets [B], giving N.Outer`1<A>/Inner`1<B>.
        argumentsOfCurrentType = genericArguments
          .Skip(declaringType.GenericParameterCount)
          .ToArray();

        IMetadataTypeLite[] argumentsOfDeclaringType = genericArguments
          .Take(declaringType.GenericParameterCount)
          .ToArray();

        string parentType = VisitClass(declaringType, argumentsOfDeclaringType);
        typeName.Append(parentType + "/" + TrimGenericTypeIfNeeded(classType.ShortName, classType));
      }
      else
      {
        // Only a top-level type uses its full name, so the namespace appears once, at the
        // outermost type.
        typeName.Append(TrimGenericTypeIfNeeded(classType.FullName, classType));
      }

      if (argumentsOfCurrentType.Length > 0)
      {
        typeName.Append("<");
        // Arguments go through the general Visit, so arrays, pointers and generics among them are
        // handled by their own visit methods.
        var formattedArguments = argumentsOfCurrentType.Select(Visit);
        typeName.Append(string.Join(", ", formattedArguments));
        typeName.Append(">");
      }

      return typeName.ToString();
    }

    private static bool FindAlias(IMetadataTypeLite classType, out string alias)
    {
      // C# aliases are reused, and the three whose runtime spelling differs are renamed, e.g.
      // float becomes single.
      string aliasFromCSharp = CSharpFormattingVisitor.FindAlias(classType);
      if (aliasFromCSharp != null)
      {
        alias = aliasFromCSharp switch
        {
          "float" => "single",
          "short" => "int16",
          "ushort" => "uint16",
          _ => aliasFromCSharp
        };
        return true;
      }

      // IntPtr and UIntPtr get lowercase aliases only when they come from the core library;
      // same-named types elsewhere keep their names.
      if (classType.IsCorLibType)
      {
        switch (classType.Name)
        {
          case "IntPtr":
            alias = "intptr";
            return true;
          case "UIntPtr":
            alias = "uintptr";
            return true;
        }
      }

      alias = null;
      return false;
    }

    public static string Format(IMetadataTypeLite type, ITypeFormattingOptions options)
    {
      var visitor = new MonoRuntimeTypeFormattingVisitor(options);
      return visitor.Visit(type);
    }

    /// <summary>
    /// Rewrites the arity after the backtick from GenericParameterCount. For a nested type it
    /// counts only the type's own parameters, excluding the declaring type's. Names without a backtick pass
    /// through unchanged.
    /// </summary>
    private static string TrimGenericTypeIfNeeded(string name, IMetadataTypeLite type)
    {
      int backtickIndex = name.IndexOf('`');
      if (backtickIndex == -1)
      {
        return name;
      }

      // E.g. a type with 3 parameters whose declaring type has 1 gets the arity `2.
      int ownParameterCount = type.GenericParameterCount - (type.DeclaringType?.GenericParameterCount ?? 0);
      return name.Substring(0, backtickIndex + 1) + ownParameterCount;
    }
  }
}
