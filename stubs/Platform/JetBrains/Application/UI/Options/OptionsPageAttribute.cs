// Stand-in for the vendor platform's OptionsPageAttribute: marks a page of the IDE's options
// dialog, with its id, name, icon, place and help keyword.
using System;

namespace JetBrains.Application.UI.Options
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class OptionsPageAttribute : Attribute
  {
    public OptionsPageAttribute(string id, string name, Type icon)
    {
      Id = id;
      Name = name;
      Icon = icon;
    }

    public string Id { get; }
    public string Name { get; set; }
    public Type Icon { get; }
    public double Sequence { get; set; }
    public string HelpKeyword { get; set; }
    public string ParentId { get; set; }
    public Type NameResourceType { get; set; }
    public string NameResourceName { get; set; }
    /// <summary>The words that the options' search finds the page by.</summary>
    public string[] SearchTags { get; set; }
    /// <summary>How the page stands in its parent's page.</summary>
    public OptionPageNestingType NestingType { get; set; }
    /// <summary>Whether a child page lines up with its parent's page.</summary>
    public bool IsAlignedWithParent { get; set; }
  }
}
