// Stand-in for the vendor platform's ViewKind: how a view shows its view model.
namespace JetBrains.Application.UI.Automation
{
  public enum ViewKind
  {
    Text,
    VisualTooltip,
    Document
  }
}
