/*
 * What started a continuous-testing launch: a build, a save or an explicit request.
 */
namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public enum ContinuousTestingTriggerType
  {
    OnBuild,

    OnSave,

    Explicit
  }
}
