/*
 * Converts the platform's build event kind into two protocol enums. ToRd keeps only error, warning
 * and info, while ToTx also carries started and finished.
 */
using System;
using JetBrains.Platform.BuildEvents;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  using Platform = JetBrains.Platform;

  internal static class BuildEventKindExtensions
  {
    /// <summary>
    /// The result is nullable: kinds other than the three listed, such as Started or Finished, map
    /// to null.
    /// </summary>
    public static Rider.Model.BuildEventKind? ToRd(this Platform.BuildEvents.BuildEventKind type)
    {
      switch (type)
      {
        case Platform.BuildEvents.BuildEventKind.Error:
          return Rider.Model.BuildEventKind.Error;
        case Platform.BuildEvents.BuildEventKind.Warning:
          return Rider.Model.BuildEventKind.Warning;
        case Platform.BuildEvents.BuildEventKind.Info:
          return Rider.Model.BuildEventKind.Info;
      }

      return null;
    }
    
    /// <summary>
    /// Unlike ToRd, this mapping covers Started and Finished and throws for any other value.
    /// </summary>
    public static TxBuildEventKind ToTx(this Platform.BuildEvents.BuildEventKind eventKind)
    {
      switch (eventKind)
      {
        case Platform.BuildEvents.BuildEventKind.Info:
          return TxBuildEventKind.Info;
        case Platform.BuildEvents.BuildEventKind.Warning:
          return TxBuildEventKind.Warning;
        case Platform.BuildEvents.BuildEventKind.Error:
          return TxBuildEventKind.Error;
        case Platform.BuildEvents.BuildEventKind.Started:
          return TxBuildEventKind.Started;
        case Platform.BuildEvents.BuildEventKind.Finished:
          return TxBuildEventKind.Finished;
        default:
          // Any other kind throws ArgumentOutOfRangeException naming the argument and its value.
          throw new ArgumentOutOfRangeException(nameof(eventKind), eventKind, null);
      }
    }
  }
}
