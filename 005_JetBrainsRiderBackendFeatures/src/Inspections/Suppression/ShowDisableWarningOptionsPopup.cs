/*
 * Shows a popup listing every disable-warning action the providers offer for the current
 * suppression context. Each action becomes a menu item whose anchor chain is rewritten so that
 * submenus turn into flat invisible groups. The list is passed to the bulb menu component along
 * with the popup context source taken from the data context.
 */
using System.Collections.Generic;
using JetBrains.Application.Shortcuts;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.DataContext;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Features.ReSpeller.Resources;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;

namespace JetBrains.Rider.Backend.Features.Inspections.Suppression
{
  [ActionAttribute(typeof(Strings), "ShowDisableWarningOptionsPopup", ShortcutScope = ShortcutManager.ShortcutScope.TextEditor)]
  public class ShowDisableWarningOptionsPopup : DisableWarningActionBase
  {
    public override void Execute(Application.DataContext.IDataContext context, Application.UI.Actions.DelegateExecute nextExecute)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION).NotNull(
        "context.GetData(ProjectModelDataConstants.SOLUTION)");
      var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL).NotNull(
        "context.GetData(TextControlDataConstants.TEXT_CONTROL)");

      var items = new List<BulbMenuItem>();
      foreach (var action in GetDisableWarningActions(context))
      {
        var original = action.ToBulbMenuItem(solution, textControl);
        // Only the anchor is replaced; the executable item, text and icon are reused.
        items.Add(new BulbMenuItem(original.ExecutableItem, original.RichText, original.IconId, FixAnchor(original.Anchor)));
      }

      var popupWindowContext = context.GetData(UIDataConstants.PopupWindowContextSource);
      solution.GetComponent<BulbMenuComponent>()
        .ShowBulbMenu(items, popupWindowContext, null, null);
    }

    //Disable warning and disable warnings in member should be separate options
    private static IAnchor FixAnchor(IAnchor anchor)
    {
      // Rebuilds the chain up to the root. An InvisibleAnchor keeps its position and separation
      // flag but gets a rewritten parent. A SubmenuAnchor becomes an unseparated InvisibleAnchor
      // at the same position. Any other anchor ends the recursion unchanged. Example:
      // SubmenuAnchor over InvisibleAnchor over the root becomes
      // InvisibleAnchor(InvisibleAnchor(root), position, false).
      switch (anchor)
      {
        case InvisibleAnchor invisibleAnchor:
          return new InvisibleAnchor(FixAnchor(invisibleAnchor.ParentAnchor), invisibleAnchor.Position, invisibleAnchor.Separate);
        case SubmenuAnchor submenuAnchor:
          return new InvisibleAnchor(FixAnchor(submenuAnchor.ParentAnchor), submenuAnchor.Position, false);
        default:
          return anchor;
      }
    }
  }
}
