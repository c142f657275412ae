// Stand-in for MSBuild's internal ErrorUtilities: throws when a condition that the code relies
// on does not hold.
using System;

namespace Microsoft.Build.Shared
{
  public static class ErrorUtilities
  {
    public static void VerifyThrow(bool condition, string unformattedMessage)
    {
      if (!condition) throw new InvalidOperationException(unformattedMessage);
    }
  }
}
