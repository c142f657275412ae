// Stand-in for the vendor platform's PopupWindowContextSource: where the IDE anchors a popup (the
// main window, an editor's caret, ...); the IDE places popups itself, so it carries no position here.
namespace JetBrains.Application.UI.PopupLayout
{
  public class PopupWindowContextSource
  {
    public PopupWindowContextSource() { }

    /// <summary>A source whose context is made when a popup opens, for the popup's lifetime.</summary>
    public PopupWindowContextSource(System.Func<JetBrains.Lifetimes.Lifetime, PopupWindowContext> create) { Create = create; }

    public System.Func<JetBrains.Lifetimes.Lifetime, PopupWindowContext> Create { get; }
  }
}
