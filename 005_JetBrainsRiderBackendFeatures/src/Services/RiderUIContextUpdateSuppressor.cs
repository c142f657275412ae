/*
 * Lets main-thread code set the protocol UiContextSuppressionModel's IsSuppressed flag for the
 * span of a using block. Suppress first asserts it runs on the main thread, then returns a cookie
 * struct that sets the flag to true when built and back to false on Dispose.
 */
using System;
using JetBrains.Application.Threading;
using JetBrains.Rider.Model;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Services
{
  /// <summary>
  /// Disables UI context/enablers/etc. update during numerous changes in PSI.
  /// </summary>
  [SolutionComponent]
  public class RiderUiContextUpdateSuppressor
  {
    [NotNull]
    private readonly UiContextSuppressionModel myUiContextSuppressionModel;

    [NotNull]
    private readonly IShellLocks myShellLocks;

    public RiderUiContextUpdateSuppressor([NotNull] ISolution solution, [NotNull] IShellLocks shellLocks)
    {
      myShellLocks = shellLocks;
      myUiContextSuppressionModel = solution.GetProtocolSolution().GetUiContextSuppressionModel();
    }

    public IDisposable Suppress()
    {
      myShellLocks.AssertMainThread();
      // The cookie is returned boxed as IDisposable; the caller must dispose it, or the flag stays
      // true.
      return new UiContextModelUpdateSuppressionCookie(myUiContextSuppressionModel);
    }

    private readonly struct UiContextModelUpdateSuppressionCookie : IDisposable
    {
      [NotNull] private readonly UiContextSuppressionModel myModel;

      public UiContextModelUpdateSuppressionCookie([NotNull] UiContextSuppressionModel model)
      {
        myModel = model;
        model.IsSuppressed.Value = true;
      }

      public void Dispose()
      {
        // Writes false directly rather than restoring an earlier value, so the flag is false after
        // any cookie is disposed.
        myModel.IsSuppressed.Value = false;
      }
    }
  }
}
