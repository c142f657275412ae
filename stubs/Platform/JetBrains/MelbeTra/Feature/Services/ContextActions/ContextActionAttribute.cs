// Stand-in for the vendor platform's ContextActionAttribute: marks a context action, with its group
// and the names of its name's and description's resources, or its group's type, name, description and
// priority.
using System;

namespace JetBrains.MelbeTra.Feature.Services.ContextActions
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ContextActionAttribute : Attribute
  {
    public string Group { get; set; }
    public Type ResourceType { get; set; }
    public string NameResourceName { get; set; }
    public string DescriptionResourceName { get; set; }
    public bool AllowedInNonUserFiles { get; set; }
    public Type GroupType { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public short Priority { get; set; }
  }
}
