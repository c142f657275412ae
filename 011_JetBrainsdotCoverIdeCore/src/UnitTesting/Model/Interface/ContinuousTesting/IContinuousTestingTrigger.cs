using JetBrains.Collections.Viewable;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting
{
  /// <summary>Something that starts a continuous testing run: it fires when it does.</summary>
  public interface IContinuousTestingTrigger
  {
    ISignal<ContinuousTestingTriggerEventArgs> Fired { get; }
  }
}
