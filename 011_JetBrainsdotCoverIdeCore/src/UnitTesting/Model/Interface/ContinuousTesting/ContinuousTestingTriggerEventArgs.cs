namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting
{
  /// <summary>What a continuous testing trigger passes on to its listeners when it fires: a flag.</summary>
  public class ContinuousTestingTriggerEventArgs
  {
    private readonly bool myFlag;

    public ContinuousTestingTriggerEventArgs(bool flag)
    {
      myFlag = flag;
    }
  }
}
