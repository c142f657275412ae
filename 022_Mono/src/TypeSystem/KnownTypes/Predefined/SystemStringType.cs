/*
 * Wraps System.String as reified in one app domain; DomainKnownTypes finds it by this FullName.
 */
using JetBrains.Annotations;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>`System.String` in one app domain.</summary>
  public sealed class SystemStringType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.String";

    public SystemStringType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }
  }
}
