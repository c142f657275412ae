// Stand-in for the vendor platform's NavigationOptions: how a navigation is shown (the popup's
// anchor and title, whether the editor takes the focus, its tab).
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public class NavigationOptions
  {
    private NavigationOptions(PopupWindowContextSource source, string title, bool activate, TabOptions tabOptions)
    {
      PopupWindowContextSource = source;
      Title = title;
      Activate = activate;
      TabOptions = tabOptions;
    }

    public PopupWindowContextSource PopupWindowContextSource { get; }
    public string Title { get; }
    public bool Activate { get; }
    public TabOptions TabOptions { get; }

    /// <summary>The options of a navigation from a data context (whose popup window context is the IDE's).</summary>
    public static NavigationOptions FromDataContext(JetBrains.Application.DataContext.IDataContext context, JetBrains.UI.RichText.RichText title, bool activate = true) =>
      FromWindowContext(new PopupWindowContextSource(), title.Text, activate);

    public static NavigationOptions FromWindowContext(PopupWindowContextSource source, string title, bool activate = true, TabOptions tabOptions = TabOptions.Default) =>
      new NavigationOptions(source, title, activate, tabOptions);
  }
}
