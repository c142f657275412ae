// Stand-in for the vendor platform's Win32InteropException: a Windows call that failed.
using System;

namespace JetBrains.Interop.WinApi
{
  public class Win32InteropException : Exception
  {
    public Win32InteropException(string message) : base(message) { }
  }
}
