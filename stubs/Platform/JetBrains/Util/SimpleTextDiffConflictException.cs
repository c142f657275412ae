// Stand-in for the vendor platform's SimpleTextDiffConflictException: a change of a text by lines
// does not fit the text it is applied to.
using System;

namespace JetBrains.Util
{
  public sealed class SimpleTextDiffConflictException : Exception
  {
    public SimpleTextDiffConflictException(string message) : base(message) { }
  }
}
