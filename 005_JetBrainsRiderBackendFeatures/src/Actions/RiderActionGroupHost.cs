/*
 * Pushes a chosen set of action groups from the action scheme into a model shared with the
 * frontend when this shell component is constructed. The constructor gathers group ids in this
 * order: the default-visibility table, then the "Internal" table only in internal mode, then
 * whatever each extra provider returns. It sends each id in turn. A send looks the id up in the
 * scheme, transforms the node, and stores the result under that id in TransferredActionGroups, so
 * a duplicate id overwrites the earlier entry.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Environment.Helpers;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.RdBackend.Common.Features.Actions;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Actions
{
  [ShellComponent]
  public class RiderActionGroupHost : ActionGroupHost
  {
    private readonly ActionsScheme myScheme;
    private readonly RiderActionGroupModel myActionGroupModel;
    private readonly ActionModelTransformer myDefaultTransformer;

    /// <summary>
    /// Keys are sent at startup. Each value is the default visibility the transformer attaches to
    /// that group, for example false for the settings layers context menu.
    /// </summary>
    private static readonly Dictionary<string, bool> ourActionGroupsToSendToDefaultVisibility = new Dictionary<string, bool>
    {
      { "RefactorMenu", true },
      { "RiderSettingsLayersDialogContextMenu", false },
      { "UnitTestSession.TargetFramework", true },
      {"UnitTestSession.BuildPolicy", true},
      {"UnitTestSession.TargetPlatform", true},
      {"RiderUnitTestSession.PlatformMonoPreference", true}
    };

    private static readonly Dictionary<string, bool> ourInternalActionGroupsToSendToVisibility = new Dictionary<string, bool>
    {
      {"Internal", true}
    };

    public RiderActionGroupHost(ActionsScheme scheme, RiderActionGroupModel actionGroupModel, IconHostBase iconHost,
      ProductConfigurations productConfigurations,
      IEnumerable<IRiderExtraActionGroupToSendProvider> extraActionGroupsProviders)
    {
      myScheme = scheme;
      myActionGroupModel = actionGroupModel;
      // The transformer gets only the default-visibility table, so the "Internal" group is sent
      // but is transformed by the base logic without a default visibility.
      myDefaultTransformer = new RiderActionModelTransformer(iconHost, ourActionGroupsToSendToDefaultVisibility);
      var groupsToSend = new List<string>(ourActionGroupsToSendToDefaultVisibility.Keys);

      if (productConfigurations.IsInternalMode())
        groupsToSend.AddRange(ourInternalActionGroupsToSendToVisibility.Keys);
      // Provider groups come last, so a provider id that repeats a built-in one replaces its model
      // entry.
      groupsToSend.AddRange(extraActionGroupsProviders.SelectMany(it => it.GetGroupsToSend()));

      foreach (var groupId in groupsToSend)
        SendGroupId(groupId);
    }

    public override void SendGroupId(string groupId)
    {
      SendGroupId(groupId, myDefaultTransformer);
    }

    public override void SendGroupId(string groupId, ActionModelTransformer actionTransformer)
    {
      var actionGroup =
        myScheme.ActionIdToNodes.TryGetValue(groupId);
      // An unknown id is logged and skipped, and the constructor goes on with the remaining ids.
      if (actionGroup == null)
      {
        Logger.LogError("Unable to find action group {0} for sending", groupId);
        return;
      }

      myActionGroupModel.TransferredActionGroups[groupId] = actionTransformer.Transform(actionGroup);
    }
  }
}
