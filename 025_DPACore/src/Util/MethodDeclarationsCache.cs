using System.Collections.Concurrent;
using System.Linq;
using DPA.Core.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;

namespace DPA.Core.Util
{
  /// <summary>
  /// Finds the declaration of a method the runtime named, in the solution's symbols: the member of
  /// that name of the type of that name, when there is exactly one. A method found, or not found, is
  /// remembered.
  /// </summary>
  public class MethodDeclarationsCache
  {
    private readonly ISymbolCache mySymbolCache;
    private readonly ConcurrentDictionary<string, IDeclaredElement> myElements = new ConcurrentDictionary<string, IDeclaredElement>();

    public MethodDeclarationsCache(ISymbolCache symbolCache) => mySymbolCache = symbolCache;

    public bool TryGetDeclaredElement(MethodNameParts method, out IDeclaredElement element)
    {
      element = myElements.GetOrAdd(method.Fqn, _ =>
      {
        var type = mySymbolCache.GetSymbolScope(LibrarySymbolScope.NONE, true)?.GetTypeElementByCLRName(method.NamespaceAndType);
        var members = type?.GetMembers().Where(member => member.ShortName == method.Name).Take(2).ToList();
        return members is { Count: 1 } ? members[0] : null;
      });
      return element != null;
    }
  }
}
