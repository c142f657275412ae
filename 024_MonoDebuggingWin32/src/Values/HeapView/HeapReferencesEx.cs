using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Win32.Values.HeapView
{
  public static class HeapReferencesEx
  {
    /// <summary>The heap view's references as the debugging API's values (the CLR debugger's heap view gives only those).</summary>
    [NotNull]
    public static IEnumerable<IValueReference<ICorValue>> ToCorRefs([NotNull] this IEnumerable<IValueReference> references) =>
      references.Cast<IValueReference<ICorValue>>();
  }
}
