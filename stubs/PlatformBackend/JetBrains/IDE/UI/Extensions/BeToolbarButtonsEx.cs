// Stand-in for the vendor platform's buttons of a toolbar of the IDE's UI that show an icon.
using System;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeToolbarButtonsEx
  {
    /// <summary>The toolbar with a button of the icon and tooltip that runs the action each time it is clicked, while the lifetime lasts.</summary>
    public static BeToolbar AddButton(this BeToolbar toolbar, IconModel icon, string tooltip, Action action, Lifetime lifetime) =>
      toolbar.AddButton(new BeIcon(icon), tooltip, action, lifetime);
  }
}
