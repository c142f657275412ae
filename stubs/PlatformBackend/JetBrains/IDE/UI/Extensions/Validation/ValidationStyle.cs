// Stand-in for the vendor platform's ValidationStyle: how a control's validation shows, on its own
// or passed on to the list that holds it.
namespace JetBrains.IDE.UI.Extensions.Validation
{
  public enum ValidationStyle
  {
    Default,
    PropagateList
  }
}
