// Stand-in for the vendor platform's RequirementState: how waiting for an action's requirement ended.
namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public enum RequirementState
  {
    SUCCESS,
    FAILED
  }
}
