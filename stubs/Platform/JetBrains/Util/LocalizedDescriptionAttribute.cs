// Stand-in for the vendor platform's LocalizedDescriptionAttribute: a description of a member, with
// the resource that holds its translated text.
using System;

namespace JetBrains.Util
{
  [AttributeUsage(AttributeTargets.All)]
  public sealed class LocalizedDescriptionAttribute : Attribute
  {
    public LocalizedDescriptionAttribute(string description) { Description = description; }

    public string Description { get; }
    public Type DescriptionResourceType { get; set; }
    public string DescriptionResourceName { get; set; }
  }
}
