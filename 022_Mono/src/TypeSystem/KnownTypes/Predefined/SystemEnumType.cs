using JetBrains.Annotations;
using Mono.Debugging.Marshallable;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary><c>System.Enum</c> in one app domain: it makes values of an enum type from their number or name.</summary>
  public sealed class SystemEnumType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Enum";

    public SystemEnumType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }

    /// <summary>Calls <c>Enum.ToObject(Type, long)</c>: the value of the enum type that stands for the number.</summary>
    [NotNull]
    public ICallable<TValue> ToObject([NotNull] IReifiedType<TValue> enumType, long value) =>
      GetMethod("ToObject", "System.Type", "System.Int64")
        .ToCallable(ReifiedType, Domain.KnownTypes.ValueFactory.TypeObjectValue(enumType), Domain.KnownTypes.ValueFactory.Long(value));

    /// <summary>Calls <c>Enum.Parse(Type, string)</c>: the value of the enum type with the name.</summary>
    [NotNull]
    public ICallable<TValue> ToObject([NotNull] IReifiedType<TValue> enumType, [NotNull] string name) =>
      GetMethod("Parse", "System.Type", "System.String")
        .ToCallable(ReifiedType, Domain.KnownTypes.ValueFactory.TypeObjectValue(enumType), Domain.KnownTypes.ValueFactory.String(name));
  }
}
