/*
 * Wraps System.Byte as reified in one app domain; DomainKnownTypes finds it by this FullName.
 */
using JetBrains.Annotations;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>`System.Byte` in one app domain.</summary>
  public sealed class SystemByteType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Byte";

    public SystemByteType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }
  }
}
