/*
 * Bridges the non-generic and generic expander interfaces to two protected hooks, so a subclass
 * only writes a typed CanHandle and Expand for one operation type.
 */
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Planning.Expanders;

public abstract class OpExpanderBase<TChange> : IOpExpander<TChange>, IOpExpander where TChange : Operation
{
    private static readonly ILogger ourLogger = LoggerProvider.Create<OpExpanderBase<TChange>>();

    /// <summary>
    /// The type test runs first, so operations of any other type are rejected before the typed hook
    /// sees them.
    /// </summary>
    bool IOpExpander.CanHandle(Operation operation, PlanContext context) => operation is TChange tChange && CanHandle(tChange, context);
    bool IOpExpander<TChange>.CanHandle(TChange operation, PlanContext context) => CanHandle(operation, context);
    /// <summary>
    /// The cast succeeds only for a TChange, which is the case that the non-generic CanHandle
    /// accepts.
    /// </summary>
    IEnumerable<Operation> IOpExpander.Expand(Operation operation, PlanContext context) => ((IOpExpander<TChange>)this).Expand((TChange)operation, context);

    IEnumerable<Operation> IOpExpander<TChange>.Expand(TChange operation, PlanContext context)
    {
        ourLogger.LogDebug($"Expanding: {operation}");
        return Expand(operation, context);
    }

    protected abstract IEnumerable<Operation> Expand(TChange operation, PlanContext context);

    public virtual int Order => 0;

    protected virtual bool CanHandle(TChange operation, PlanContext context) => true;
}
