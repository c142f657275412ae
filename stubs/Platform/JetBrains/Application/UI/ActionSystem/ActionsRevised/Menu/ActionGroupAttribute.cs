// Stand-in for the vendor platform's ActionGroupAttribute: marks a group of actions of the IDE's
// menus (the menus themselves are the IDE's): how it is put in a menu, its text (the name of a text
// of a resource class) and its number.
using System;

namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  [AttributeUsage(AttributeTargets.Class)]
  public class ActionGroupAttribute : Attribute
  {
    public ActionGroupAttribute() { }
    public ActionGroupAttribute(string id) { ActionId = id; }
    public ActionGroupAttribute(ActionGroupInsertStyles insertStyles) { InsertStyles = insertStyles; }

    public string ActionId { get; }
    public ActionGroupInsertStyles InsertStyles { get; }
    public Type TextResourceType { get; set; }
    public string TextResourceName { get; set; }

    /// <summary>The group's number, for its statistics.</summary>
    public int Id { get; set; }
  }
}
