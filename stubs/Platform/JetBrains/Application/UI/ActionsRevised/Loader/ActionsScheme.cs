// Stand-in for the vendor platform's ActionsScheme: the action loader's nodes, by id. Each class of
// the loaded assemblies marked [Action] or [ActionGroup] that the running zones allow is a node; a
// group's children are the nodes among its constructor's parameters, then the nodes that insert
// themselves last into it (IInsertLast<TGroup>).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Loader;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.Application.UI.ActionsRevised.Loader
{
  [ShellComponent]
  public class ActionsScheme : IActionDefs
  {
    private readonly Dictionary<Type, IActionNodeDef> myNodes = new Dictionary<Type, IActionNodeDef>();

    public ActionsScheme(ProductConfigurations productConfigurations)
    {
      foreach (var type in productConfigurations.Types.Where(t => !t.IsAbstract && productConfigurations.IsAllowed(t)))
      {
        if (type.GetCustomAttribute<ActionGroupAttribute>() is { } group)
          myNodes[type] = new GroupDef(group.ActionId ?? type.Name, ResourceText(group.TextResourceType, group.TextResourceName), null);
        else if (type.GetCustomAttribute<ActionAttribute>() is { } action)
          myNodes[type] = new NodeDef(action.ActionId ?? type.Name, ResourceText(action.ResourceType, action.Text), action.Icon);
      }
      foreach (var (type, node) in myNodes)
      {
        if (node is not GroupDef group) continue;
        var parameters = type.GetConstructors().SelectMany(c => c.GetParameters()).Select(p => p.ParameterType);
        var insertedLast = myNodes.Keys.Where(t => t.GetInterfaces().Any(i =>
          i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IInsertLast<>) && i.GetGenericArguments()[0] == type));
        foreach (var child in parameters.Concat(insertedLast).Distinct())
          if (myNodes.TryGetValue(child, out var childNode)) group.MenuChildren.Add(childNode);
      }
      ActionIdToNodes = myNodes.Values.GroupBy(n => n.ActionId).ToDictionary(g => g.Key, g => g.First());
    }

    public IDictionary<string, IActionNodeDef> ActionIdToNodes { get; }

    /// <summary>The id of the loaded action of the type.</summary>
    public string GetActionId<T>() => myNodes[typeof(T)].ActionId;

    public IActionDefWithId GetActionDef<T>() => (NodeDef)myNodes[typeof(T)];

    /// <summary>A resource class's text of the given name; the name itself where no class is given.</summary>
    private static string ResourceText(Type resourceType, string name) =>
      resourceType == null || name == null ? name
        : resourceType.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as string;

    private class NodeDef : IActionNodeDef, IActionDefWithId
    {
      public NodeDef(string actionId, string text, Type iconType)
      {
        ActionId = actionId;
        Text = text;
        IconType = iconType;
      }

      public string ActionId { get; }
      public string Text { get; }
      public string Description => null;
      public Type IconType { get; }
      Catalogs.PartCatalogType? IActionDefWithId.IconType => IconType == null ? null : new Catalogs.PartCatalogType(IconType);
    }

    private sealed class GroupDef : NodeDef, IActionGroupDef
    {
      public GroupDef(string actionId, string text, Type iconType) : base(actionId, text, iconType) { }
      public IList<IActionNodeDef> MenuChildren { get; } = new List<IActionNodeDef>();
    }
  }
}
