// Stand-in for the vendor platform's BindingStyle: which state of a control of an options page
// follows a settings entry.
namespace JetBrains.IDE.UI.Options
{
  public enum BindingStyle
  {
    IsEnabledProperty,
    IsVisibleProperty,
    IsChecked
  }
}
