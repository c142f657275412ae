/*
 * Wraps System.Object as reified in one app domain; DomainKnownTypes finds it by this FullName.
 */
using JetBrains.Annotations;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>`System.Object` in one app domain.</summary>
  public sealed class SystemObjectType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Object";

    public SystemObjectType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }
  }
}
