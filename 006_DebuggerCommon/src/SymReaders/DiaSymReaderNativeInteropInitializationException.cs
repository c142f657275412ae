using System;

namespace Debugger.Common.SymReaders
{
  /// <summary>The native pdb reader library could not be loaded on this machine.</summary>
  public class DiaSymReaderNativeInteropInitializationException : Exception
  {
    public DiaSymReaderNativeInteropInitializationException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }
}
