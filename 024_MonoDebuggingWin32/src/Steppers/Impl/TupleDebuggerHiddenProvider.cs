/*
 * Marks methods as hidden from the debugger when they are declared on `System.Tuple` or
 * `System.ValueTuple`, non-generic or generic with one to eight type parameters.
 */
using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class TupleDebuggerHiddenProvider : IAdditionalDebuggerHiddenProvider
  {
    /// <summary>
    /// Generic types are matched by their metadata names with a backtick arity suffix, so
    /// `Tuple&lt;int, string&gt;` appears as ``System.Tuple`2``.
    /// </summary>
    private static readonly HashSet<string> ourSkipTypes = new HashSet<string>()
    {
      "System.Tuple",
      "System.Tuple`1",
      "System.Tuple`8",
      "System.Tuple`2",
      "System.Tuple`3",
      "System.Tuple`4",
      "System.Tuple`5",
      "System.Tuple`6",
      "System.Tuple`7",
      "System.ValueTuple",
      "System.ValueTuple`1",
      "System.ValueTuple`8",
      "System.ValueTuple`2",
      "System.ValueTuple`3",
      "System.ValueTuple`4",
      "System.ValueTuple`5",
      "System.ValueTuple`6",
      "System.ValueTuple`7"
    };

    /// <summary>
    /// An exact, case-sensitive lookup of the declaring type's full name; any other type, including
    /// one named differently only by case, is not hidden.
    /// </summary>
    public bool IsHidden(IMetadataMethod metadataMethod) => ourSkipTypes.Contains(metadataMethod.DeclaringType.FullyQualifiedName);
  }
}
