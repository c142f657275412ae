/*
 * Exception types for failed operations. The child variant keeps only the original exception's
 * message.
 */
namespace Rider.Sqlproj.Worker.Operations.Running;

internal class OperationFailedException(string message = "") : Exception(message);

internal class ChildOperationFailedException(Exception original) : OperationFailedException(original.Message);
