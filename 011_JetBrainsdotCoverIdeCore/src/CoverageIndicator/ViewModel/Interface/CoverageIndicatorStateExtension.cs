/*
 * Maps coverage indicator states between resting and in-progress forms: Normal, Success and Failed
 * each pair with an InProgress counterpart. Both conversions are idempotent, and they invert each
 * other. For example, Success becomes InProgressSuccess, and InProgressSuccess becomes Success
 * again. Any value outside the six listed states throws ArgumentOutOfRangeException.
 */
using System;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.ViewModel.Interface
{
  public static class CoverageIndicatorStateExtension
  {
    public static CoverageIndicatorState ToInProgressState(this CoverageIndicatorState state)
    {
      switch (state)
      {
        case CoverageIndicatorState.Normal:
          return CoverageIndicatorState.InProgressNormal;
        case CoverageIndicatorState.Success:
          return CoverageIndicatorState.InProgressSuccess;
        case CoverageIndicatorState.Failed:
          return CoverageIndicatorState.InProgressFailed;
        // States that are already in progress are returned unchanged.
        case CoverageIndicatorState.InProgressNormal:
          return CoverageIndicatorState.InProgressNormal;
        case CoverageIndicatorState.InProgressSuccess:
          return CoverageIndicatorState.InProgressSuccess;
        case CoverageIndicatorState.InProgressFailed:
          return CoverageIndicatorState.InProgressFailed;
        default:
          throw new ArgumentOutOfRangeException(nameof(state), state, null);
      }
    }

    public static CoverageIndicatorState ToFinishState(this CoverageIndicatorState state)
    {
      switch (state)
      {
        case CoverageIndicatorState.Normal:
          return CoverageIndicatorState.Normal;
        case CoverageIndicatorState.Success:
          return CoverageIndicatorState.Success;
        case CoverageIndicatorState.Failed:
          return CoverageIndicatorState.Failed;
        // In-progress states fall back to the resting state they were derived from.
        case CoverageIndicatorState.InProgressNormal:
          return CoverageIndicatorState.Normal;
        case CoverageIndicatorState.InProgressSuccess:
          return CoverageIndicatorState.Success;
        case CoverageIndicatorState.InProgressFailed:
          return CoverageIndicatorState.Failed;
        default:
          throw new ArgumentOutOfRangeException(nameof(state), state, null);
      }
    }
  }
}
