using JetBrains.Annotations;
using Mono.Debugging.Evaluation;

namespace Mono.Debugging
{
  /// <summary>An evaluation by the IL interpreter failed.</summary>
  public class InterpreterException : EvaluatorException
  {
    public InterpreterException([NotNull] string message) : base(message)
    {
    }
  }

  /// <summary>The errors the IL interpreter reports.</summary>
  public static class InterpreterErrors
  {
    /// <summary>The interpreter met a state it does not expect (a bug or unreadable metadata), not an error of the evaluated code.</summary>
    [NotNull]
    public static InterpreterException InternalError([NotNull] string message) => new("Internal interpreter error: " + message);
  }
}
