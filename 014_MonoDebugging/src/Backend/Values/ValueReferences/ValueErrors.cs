/*
 * Builds the exceptions that value reads and writes throw. Every factory returns a new
 * ValueException, using a field-read or read-only subtype where the failure kind must be told
 * apart, and a fixed message for a null dereference.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>The errors that reading and writing debuggee values report.</summary>
  public static class ValueErrors
  {
    [NotNull] public static ValueException ValueError([NotNull] string message) => new(message);

    [NotNull] public static ValueException FieldReadError([NotNull] string message) => new FieldReadException(message);

    [NotNull] public static ValueException ReadOnlyReference([NotNull] string message) => new ReadOnlyReferenceException(message);

    [NotNull] public static ValueException NullPointerDereferenceError() => new("Null pointer dereference");
  }
}
