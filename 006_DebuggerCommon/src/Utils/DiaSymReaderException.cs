using System;

namespace Debugger.Common.Utils
{
  /// <summary>The native pdb reader could not read a pdb.</summary>
  public class DiaSymReaderException : Exception
  {
    public DiaSymReaderException(string message) : base(message)
    {
    }

    public DiaSymReaderException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }
}
