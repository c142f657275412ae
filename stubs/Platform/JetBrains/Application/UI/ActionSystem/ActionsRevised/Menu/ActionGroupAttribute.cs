// Stand-in for the vendor platform's ActionGroupAttribute: marks a group of actions of the IDE's
// menus (the menus themselves are the IDE's).
using System;

namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  [AttributeUsage(AttributeTargets.Class)]
  public class ActionGroupAttribute : Attribute
  {
    public ActionGroupAttribute() { }
    public ActionGroupAttribute(string id) { Id = id; }

    public string Id { get; }
  }
}
