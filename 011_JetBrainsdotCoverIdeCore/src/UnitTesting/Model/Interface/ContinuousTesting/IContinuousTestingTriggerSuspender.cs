namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting
{
  /// <summary>Tells the continuous testing triggers whether they are suspended.</summary>
  public interface IContinuousTestingTriggerSuspender
  {
    bool IsSuspended();
  }
}
