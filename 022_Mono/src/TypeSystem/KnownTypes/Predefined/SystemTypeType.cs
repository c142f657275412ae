/*
 * Wraps System.Type as reified in one app domain; ReifiedTypeBase calls its GetType and
 * MakeGenericType to build type objects.
 */
using JetBrains.Annotations;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>`System.Type` in one app domain.</summary>
  public sealed class SystemTypeType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Type";

    public SystemTypeType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }
  }
}
