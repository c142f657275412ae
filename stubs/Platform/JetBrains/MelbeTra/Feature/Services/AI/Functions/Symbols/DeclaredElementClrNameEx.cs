// Stand-in for the vendor platform's CLR name of a code element for the AI assistant's symbol
// functions: a type's full name, a member's after its type's.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public static class DeclaredElementClrNameEx
  {
    public static string GetClrName(this IDeclaredElement element) => element switch
    {
      ITypeElement type => type.GetClrName().FullName,
      ITypeMember member => member.GetFullQualifiedName(),
      _ => element.ShortName
    };
  }
}
