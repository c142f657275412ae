/*
 * Maps each platform output kind to the protocol kind of the same name. The kinds cover warnings,
 * errors, three message importance levels and the error-list-only kinds.
 */
using System;
using JetBrains.Platform.BuildEvents;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class OutputKindExtensions
  {
    public static TxOutputKind ToTx(this OutputKind outputKind)
    {
      switch (outputKind)
      {
        case OutputKind.Warning:
          return TxOutputKind.Warning;
        case OutputKind.Error:
          return TxOutputKind.Error;
        case OutputKind.MessageHighImportance:
          return TxOutputKind.MessageHighImportance;
        case OutputKind.MessageLowImportance:
          return TxOutputKind.MessageLowImportance;
        case OutputKind.MessageNormalImportance:
          return TxOutputKind.MessageNormalImportance;
        case OutputKind.ErrorListErrorOnly:
          return TxOutputKind.ErrorListErrorOnly;
        case OutputKind.ErrorListWarningOnly:
          return TxOutputKind.ErrorListWarningOnly;
        default:
          // A value outside these seven throws, so any new output kind needs a case here before it
          // can be sent.
          throw new ArgumentOutOfRangeException(nameof(outputKind), outputKind, null);
      }
    }
  }
}
