/*
 * Wraps System.Decimal as reified in one app domain; DomainKnownTypes finds it by this FullName.
 */
using JetBrains.Annotations;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>`System.Decimal` in one app domain.</summary>
  public sealed class SystemDecimalType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Decimal";

    public SystemDecimalType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }
  }
}
