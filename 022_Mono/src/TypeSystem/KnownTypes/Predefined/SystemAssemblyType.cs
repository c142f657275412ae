/*
 * Wraps System.Reflection.Assembly as reified in one app domain; DomainKnownTypes finds it by this
 * FullName.
 */
using JetBrains.Annotations;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>`System.Reflection.Assembly` in one app domain.</summary>
  public sealed class SystemAssemblyType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Reflection.Assembly";

    public SystemAssemblyType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }
  }
}
