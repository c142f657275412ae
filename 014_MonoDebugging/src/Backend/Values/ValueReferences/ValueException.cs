using System;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>A value of the debuggee could not be read, written or interpreted.</summary>
  public class ValueException : Exception
  {
    public ValueException(string message, Exception innerException = null) : base(message, innerException)
    {
    }
  }

  /// <summary>A field of the debuggee could not be read.</summary>
  public class FieldReadException : ValueException
  {
    public FieldReadException(string message) : base(message)
    {
    }
  }

  /// <summary>A value was written through a reference that cannot be written.</summary>
  public class ReadOnlyReferenceException : ValueException
  {
    public ReadOnlyReferenceException(string message) : base(message)
    {
    }
  }
}
