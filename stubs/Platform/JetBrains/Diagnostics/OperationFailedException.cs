// Stand-in for the vendor platform's OperationFailedException: an operation that could not be done, and why.
using System;

namespace JetBrains.Diagnostics
{
  public class OperationFailedException : Exception
  {
    public OperationFailedException(string message) : base(message) { }
  }
}
