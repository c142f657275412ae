/*
 * Turns action nodes into model descriptions. A group whose id is in the visibility table becomes
 * an ActionDescriptionActionGroup that carries its default visibility. Any other node goes to the
 * base transform.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Loader;
using JetBrains.IDE.UI;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Actions
{
public class RiderActionModelTransformer : ActionModelTransformer
  {
    private readonly Dictionary<string, bool> myActionGroupsToSendToDefaultVisibility;

    public RiderActionModelTransformer(IconHostBase iconHost, Dictionary<string, bool> actionGroupsToSendToDefaultVisibility) : base (iconHost)
    {
      myActionGroupsToSendToDefaultVisibility = actionGroupsToSendToDefaultVisibility;
    }

    public override ActionDescriptionBaseModel Transform(IActionNodeDef action)
    {
      if (action is IActionGroupDef group) {
        // Children are transformed through this same override. A listed group nested anywhere
        // under another listed group therefore keeps its own visibility, for example
        // "RefactorMenu" gives true.
        if (myActionGroupsToSendToDefaultVisibility.TryGetValue(group.ActionId, out var defaultVisibility))

            return new ActionDescriptionActionGroup(group.ActionId, group.Text, group.Description,
              CreateIcon(group.IconType), group.MenuChildren.ToList(x => Transform(x)), defaultVisibility);
      }

      return base.Transform(action);
    }
  }
}
