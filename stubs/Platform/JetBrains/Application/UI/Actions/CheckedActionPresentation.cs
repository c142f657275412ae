// Stand-in for the vendor platform's CheckedActionPresentation: how the IDE shows a checkable action.
namespace JetBrains.Application.UI.Actions
{
  public class CheckedActionPresentation : ActionPresentation
  {
    public bool Checked { get; set; }
  }
}
