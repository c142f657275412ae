/*
 * Holds one immutable log line of an operation: its message text and output kind.
 */
namespace Rider.Sqlproj.Worker.Operations.Running;
public class Output(string message, OutputKind kind)
{
    public OutputKind Kind { get; } = kind;
    public string Message { get; } = message;
}
