/*
 * Wraps System.Void as reified in one app domain; DomainKnownTypes finds it by this FullName.
 */
using JetBrains.Annotations;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>`System.Void` in one app domain.</summary>
  public sealed class SystemVoidType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Void";

    public SystemVoidType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }
  }
}
