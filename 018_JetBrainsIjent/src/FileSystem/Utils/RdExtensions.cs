/*
 * Turns a remote file operation result into either a normal return or an exception. A failure
 * rethrows the exception carried in the reply, converted with FromRd. Any other result type is an
 * InvalidOperationException.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Ijent.Utils;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;

namespace JetBrains.Ijent.FileSystem.Utils;

internal static class RdExtensions
{
  public static void ThrowIfNotSuccess([NotNull] this RdVfsOperationResult result)
  {
    switch (result)
    {
      case RdVfsOperationSuccess:
        return;
      case RdVfsOperationFailure failure:
        throw failure.Exception.FromRd();
      default:
        throw new InvalidOperationException($"Unexpected result type: {result.GetType()}");
    }
  }
}
