// Stand-in for the vendor platform's IDeclaredElementLookupItem: a completion item of an element of the code.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public interface IDeclaredElementLookupItem : ILookupItem
  {
    DeclaredElementInstance PreferredDeclaredElement { get; }
  }
}
