using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32
{
  /// <summary>The runtime's types that values carry, for making the metadata types of a call concrete.</summary>
  public static class CorTypeParametersVisitorUtil
  {
    /// <summary>The exact runtime types of the values and, below each, its generic arguments and element types, each type once.</summary>
    [NotNull]
    public static ICorDebugType[] ExtractTypes([NotNull] CorDebuggerSession session, [NotNull] IEnumerable<ICorDebugValue> values)
    {
      var types = new List<ICorDebugType>();
      var names = new HashSet<string>();
      foreach (var value in values)
        if (value is ICorDebugValue2 typed && typed.GetExactType(out var type) >= 0 && type != null)
          Visit(type);
      return types.ToArray();

      void Visit(ICorDebugType type)
      {
        if (!names.Add(type.GetMetadataType(session)?.FullName ?? session.GetTypeName(type) ?? type.Type().ToString()))
          return;
        types.Add(type);
        foreach (var parameter in type.TypeParameters(false))
          Visit(parameter);
      }
    }
  }
}
