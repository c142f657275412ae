/*
 * Exception for SQL project failures, carrying a message and an optional inner cause.
 */
namespace Rider.SqlProj.Worker.Exceptions;

public class SqlProjectException : Exception
{
  public SqlProjectException(string message, Exception? innerException = null)
    : base(message, innerException)
  {
  }
}
