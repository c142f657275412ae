// Stand-in for the vendor platform's RegisterStaticHighlightingsGroupAttribute: a group of highlightings of static severity, with its title (the name of a text of a resource class).
using System;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class RegisterStaticHighlightingsGroupAttribute : Attribute
  {
    public RegisterStaticHighlightingsGroupAttribute(Type resourceType, string titleResourceName, bool isHidden)
    {
      ResourceType = resourceType;
      TitleResourceName = titleResourceName;
      IsHidden = isHidden;
    }

    public Type ResourceType { get; }
    public string TitleResourceName { get; }
    public bool IsHidden { get; }
  }
}
