// Stand-in for the vendor platform's RegisterHighlighterGroupAttribute: a group of highlighters of the IDE's color settings, its title and priority, and how the IDE names it and its highlighters.
using System;

namespace JetBrains.TextControl.DocumentMarkup
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class RegisterHighlighterGroupAttribute : Attribute
  {
    public RegisterHighlighterGroupAttribute(string id, string title, HighlighterGroupPriority priority)
    {
      Id = id;
      Title = title;
      Priority = priority;
    }

    public string Id { get; }
    public string Title { get; }
    public HighlighterGroupPriority Priority { get; }
    public Type RiderNamesProviderType { get; set; }
    public Type RiderPresentableNameResourceType { get; set; }
    public string RiderPresentableNameResourceName { get; set; }
  }
}
