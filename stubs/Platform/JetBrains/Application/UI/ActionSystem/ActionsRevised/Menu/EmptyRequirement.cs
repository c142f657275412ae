// Stand-in for the vendor platform's EmptyRequirement: a requirement that needs nothing.
namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public sealed class EmptyRequirement : IActionRequirement
  {
    public static readonly EmptyRequirement Instance = new EmptyRequirement();
  }
}
