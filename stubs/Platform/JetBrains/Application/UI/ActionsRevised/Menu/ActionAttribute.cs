// Stand-in for the vendor platform's ActionAttribute: marks an action of the IDE's menus, with its
// id and text (given, or the name of a text of a resource class), and its icon.
using System;

namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public sealed class ActionAttribute : Attribute
  {
    public ActionAttribute(string actionId, string text)
    {
      ActionId = actionId;
      Text = text;
    }

    /// <summary>An action of the given id, whose text is its id.</summary>
    public ActionAttribute(string actionId) : this(actionId, actionId) { }

    public ActionAttribute(string id, Type resourceType, string textResourceName) : this(resourceType, textResourceName)
    {
      ActionId = id;
    }

    public ActionAttribute(Type resourceType, string textResourceName)
    {
      ResourceType = resourceType;
      Text = textResourceName;
    }

    public string ActionId { get; private set; }
    public string Text { get; }
    public Type ResourceType { get; }

    /// <summary>The class of the action's icon.</summary>
    public Type Icon { get; set; }

    /// <summary>Where the action's shortcuts work, and its shortcuts in each keymap.</summary>
    public JetBrains.Application.Shortcuts.ShortcutManager.ShortcutScope ShortcutScope { get; set; }
    public string[] VsShortcuts { get; set; }
    public string[] IdeaShortcuts { get; set; }

    /// <summary>Whether the action works on the data context of the place it is called from.</summary>
    public bool IsContextDependent { get; set; }

    /// <summary>The action's number, for its statistics.</summary>
    public int Id { get; set; }
  }
}
