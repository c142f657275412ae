/*
 * Lists what can trigger continuous testing: a build, a save, or an explicit request.
 */
namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting
{
  public enum ContinuousTestingTriggerType
  {
    OnBuild,
    OnSave,
    Explicit,
  }
}
