using System;
using JetBrains.Annotations;
using JetBrains.Ijent.Utils;
using JetBrains.Rider.Model;

namespace JetBrains.Ijent.FileSystem.Utils;

internal static class RdResultExtensions
{
  /// <summary>
  /// The success of the kind asked for; a failure rethrows the remote exception, any other result
  /// is an error.
  /// </summary>
  [NotNull]
  public static T GetOrThrow<T>([NotNull] this RdVfsOperationResult result) where T : RdVfsOperationSuccess
  {
    return result switch
    {
      T success => success,
      RdVfsOperationFailure failure => throw failure.Exception.FromRd(),
      _ => throw new InvalidOperationException($"Unexpected result type: {result.GetType()}")
    };
  }
}
