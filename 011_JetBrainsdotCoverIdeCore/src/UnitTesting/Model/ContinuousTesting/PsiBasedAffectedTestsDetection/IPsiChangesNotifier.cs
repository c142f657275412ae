using System;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.PsiBasedAffectedTestsDetection
{
  /// <summary>
  /// Tells of the code regions that edits of the solution's files change.
  /// </summary>
  public interface IPsiChangesNotifier
  {
    /// <summary>
    /// The handler gets each change while the lifetime lasts.
    /// </summary>
    void Advice(Lifetime lifetime, Action<PsiChange> handler);
  }
}
