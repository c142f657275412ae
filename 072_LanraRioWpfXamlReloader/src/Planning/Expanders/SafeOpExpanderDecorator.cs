/*
 * Wraps an expander so that an exception from matching or expanding is logged and recorded in the
 * plan context's problems along with the operation. The failure is then turned into a no-match or
 * an empty result.
 */
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Planning.Expanders;

internal class SafeOpExpanderDecorator(IOpExpander inner) : IOpExpander
{
    private static readonly ILogger ourLogger = LoggerProvider.Create<SafeOpExpanderDecorator>();

    public int   Order                                                             => inner.Order;

    public bool CanHandle(Operation operation, PlanContext context)
    {
        try
        {
            return inner.CanHandle(operation, context);
        }
        catch (Exception ex)
        {
            var message = $"{inner.GetType().Name} failed to match: {operation}";
            ourLogger.LogError(message, ex);
            context.Problems.Add(message, ex, operation);
            return false;
        }
    }

    public IEnumerable<Operation> Expand(Operation operation, PlanContext context)
    {
        try
        {
            // Spreading into a collection runs the inner enumeration here, inside the try.
            // Exceptions from a lazy iterator are therefore caught now rather than when the caller
            // enumerates. On failure, any items already produced are dropped.
            return [.. inner.Expand(operation, context)];
        }
        catch (Exception ex)
        {
            var message = $"{inner.GetType().Name} failed to expand: {operation}";
            ourLogger.LogError(message, ex);
            context.Problems.Add(message, ex, operation);
            return [];
        }
    }
}
