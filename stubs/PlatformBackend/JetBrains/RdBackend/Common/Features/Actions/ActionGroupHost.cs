// Stand-in for the vendor platform's ActionGroupHost: sends action groups of the backend's menus to
// the IDE, by id, through a transformer of its choice or its own.
using JetBrains.IDE.UI;

namespace JetBrains.RdBackend.Common.Features.Actions
{
  public abstract class ActionGroupHost
  {
    public abstract void SendGroupId(string groupId);
    public abstract void SendGroupId(string groupId, ActionModelTransformer actionTransformer);
  }
}
