using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Marshallable;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>A <c>System.Nullable&lt;T&gt;</c> made concrete in one app domain.</summary>
  public sealed class SystemNullableType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Nullable`1";

    public SystemNullableType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }

    /// <summary>A nullable value of the debuggee seen as this type.</summary>
    [NotNull]
    public NullableInstance Instance([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] TValue value) =>
      new(this, Domain.KnownTypes.RoleFactory.CreateObjectRole(new SimpleValueReference<TValue>(value, frame, Domain.KnownTypes.RoleFactory), ReifiedType, options, true));

    public sealed class NullableInstance
    {
      private readonly SystemNullableType<TValue> myType;
      private readonly IObjectValueRole<TValue> myRole;

      internal NullableInstance(SystemNullableType<TValue> type, IObjectValueRole<TValue> role)
      {
        myType = type;
        myRole = role;
      }

      /// <summary>Calls the <c>Value</c> getter; it throws in the debuggee for a nullable without a value.</summary>
      [NotNull]
      public ICallable<TValue> GetValue() => myType.GetMethod("get_Value").ToInstanceCallable(myRole);
    }
  }
}
