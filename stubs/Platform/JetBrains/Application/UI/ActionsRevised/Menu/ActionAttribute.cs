// Stand-in for the vendor platform's ActionAttribute: marks an action of the IDE with its id or the
// resource of its text (the IDE's menus and shortcuts that show it are the IDE's).
using System;

namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  [AttributeUsage(AttributeTargets.Class)]
  public class ActionAttribute : Attribute
  {
    public ActionAttribute(string id) { Id = id; }
    public ActionAttribute(Type resourceType, string textResourceName) { ResourceType = resourceType; Id = textResourceName; }

    public string Id { get; }
    public Type ResourceType { get; }
  }
}
