using JetBrains.Annotations;
using Mono.Debugging.Marshallable;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary><c>System.Linq.Enumerable</c> in one app domain: queries over the debuggee's collections that run in the debuggee.</summary>
  public sealed class SystemLinqEnumerableType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Linq.Enumerable";

    public SystemLinqEnumerableType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }

    /// <summary>Calls <c>Enumerable.Cast&lt;TResult&gt;(IEnumerable)</c>; the result type is given with MakeGeneric.</summary>
    [NotNull]
    public ICallable<TValue> Cast([NotNull] TValue source) =>
      GetMethod("Cast", "System.Collections.IEnumerable").ToCallable(ReifiedType, source);

    /// <summary>Calls <c>Enumerable.Where&lt;TSource&gt;(IEnumerable&lt;TSource&gt;, Func&lt;TSource, bool&gt;)</c>; the element type is given with MakeGeneric.</summary>
    [NotNull]
    public ICallable<TValue> Where([NotNull] TValue source, [NotNull] TValue predicate) =>
      GetMethod("Where", "System.Collections.Generic.IEnumerable`1", "System.Func`2").ToCallable(ReifiedType, source, predicate);
  }
}
