// Stand-in for the vendor platform's lookup of the AI assistant's symbol functions: the code model's
// types and members of the solution, by name or by CLR name (a member's is its type's and its own).
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  internal static class SymbolLookup
  {
    private static ISymbolScope Scope(ISolution solution) => solution.GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.NONE, true);

    /// <summary>The elements of the kind named by the name, as pairs of CLR name and element.</summary>
    public static IEnumerable<(string ClrName, IDeclaredElement Element)> ByName(ISolution solution, CodeEntityKind kind, string name)
    {
      foreach (var type in Scope(solution).GetAllTypeElementsGroupedByName())
      {
        var typeName = type.GetClrName().FullName;
        if (kind == CodeEntityKind.All && (type.ShortName == name || typeName == name)) yield return (typeName, type);
        foreach (var member in type.GetMembers().Where(member => member.ShortName == name && Is(member, kind)))
          yield return (typeName + "." + member.ShortName, member);
      }
    }

    /// <summary>The elements of a CLR name: its type, or else the members of that name of its type.</summary>
    public static IEnumerable<IDeclaredElement> ByClrName(ISolution solution, string clrName)
    {
      var scope = Scope(solution);
      if (scope.GetTypeElementByCLRName(clrName) is { } type) return new IDeclaredElement[] { type };
      var dot = clrName.LastIndexOf('.');
      var container = dot < 0 ? null : scope.GetTypeElementByCLRName(clrName.Substring(0, dot));
      return container == null ? Enumerable.Empty<IDeclaredElement>() : container.GetMembers().Where(member => member.ShortName == clrName.Substring(dot + 1));
    }

    private static bool Is(IDeclaredElement member, CodeEntityKind kind) => kind switch
    {
      CodeEntityKind.Method => member is IMethod,
      CodeEntityKind.Property => member is IProperty,
      _ => true
    };
  }
}
