// Stand-in for the vendor platform's OverridenActionsMapper: maps the id of a platform action to
// the id of the action that a product puts in its place; the platform's own maps none.
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.Actions
{
  public class OverridenActionsMapper
  {
    public virtual string MapId(string actionId) => actionId;
  }
}
