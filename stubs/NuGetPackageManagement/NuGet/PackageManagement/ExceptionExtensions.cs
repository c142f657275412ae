// Stand-in for NuGet's helpers of exceptions: the message of an exception as NuGet shows it (with
// those of its inner exceptions).
using System;
using NuGet.Common;

namespace NuGet.PackageManagement
{
  public static class ExceptionExtensions
  {
    public static string DisplayMessage(this Exception exception) => ExceptionUtilities.DisplayMessage(exception);
  }
}
