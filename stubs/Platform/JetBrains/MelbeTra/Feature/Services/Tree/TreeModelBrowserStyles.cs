// Stand-in for the vendor platform's TreeModelBrowserStyles: the text styles of the trees of the IDE's browsers.
using JetBrains.Application.UI.Components.Theming;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Lifetimes;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Tree
{
  public abstract class TreeModelBrowserStyles
  {
    protected TreeModelBrowserStyles(Lifetime lifetime, ITheming theming, bool subscribeToThemeChanges) { }

    public abstract TextStyle TypeTextStyle { get; protected set; }
    public abstract TextStyle AdditionalInfoTextStyle { get; protected set; }
    public abstract void SetStyleForInternalOrPrivateNode(IPresentableItem item);
  }
}
