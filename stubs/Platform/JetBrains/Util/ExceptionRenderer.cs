// Stand-in for the vendor platform's ExceptionRenderer: an exception as text, with its inner ones
// and their stacks.
using System;

namespace JetBrains.Util
{
  public static class ExceptionRenderer
  {
    public static string RenderException(Exception exception) => exception?.ToString() ?? string.Empty;
  }
}
