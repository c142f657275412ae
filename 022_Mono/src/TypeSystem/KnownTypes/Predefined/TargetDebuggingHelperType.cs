using JetBrains.Annotations;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>The helper type the debugger loads into the debuggee for the calls the runtime itself does not offer.</summary>
  public sealed class TargetDebuggingHelperType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public TargetDebuggingHelperType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }
  }
}
