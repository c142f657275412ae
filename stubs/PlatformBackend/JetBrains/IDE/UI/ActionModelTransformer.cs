// Stand-in for the vendor platform's ActionModelTransformer: turns the action loader's nodes into
// the protocol's descriptions of actions and groups, with their icons, that the IDE shows.
using System;
using System.Linq;
using System.Reflection;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Loader;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.IDE.UI
{
  public class ActionModelTransformer
  {
    private readonly IconHostBase myIconHost;

    public ActionModelTransformer(IconHostBase iconHost) => myIconHost = iconHost;

    /// <summary>A group with its children, shown by default; any other node as a plain action.</summary>
    public virtual ActionDescriptionBaseModel Transform(IActionNodeDef action) =>
      action is IActionGroupDef group
        ? new ActionDescriptionActionGroup(group.ActionId, group.Text, group.Description, CreateIcon(group.IconType),
          group.MenuChildren.Select(Transform).ToList(), true)
        : new ActionDescriptionAction(action.ActionId, action.Text, action.Description, CreateIcon(action.IconType));

    /// <summary>The icon model of a compiled icon class (its static Id), null for none.</summary>
    protected IconModel CreateIcon(Type iconType) =>
      iconType?.GetField("Id", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) is IconId iconId ? myIconHost.Transform(iconId) : null;
  }
}
