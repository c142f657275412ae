/*
 * Represents a value that can be checked for validity and reset; it is covariant in its type.
 */
using System;

namespace Mono.Debugging.Utils
{
  public interface IInvalidatableValue<out TValue>
  {
    TValue Value { get; }

    Boolean IsValid();

    void Reset();
  }
}
