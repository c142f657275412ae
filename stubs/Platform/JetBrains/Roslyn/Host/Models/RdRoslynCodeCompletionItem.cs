// Stand-in for the analyzer worker's protocol model's RdRoslynCodeCompletionItem: an item of the
// worker's completion, with the range it replaces, its tags and its properties.
using System.Collections.Generic;

namespace JetBrains.Roslyn.Host.Models
{
  public class RdRoslynCodeCompletionItem
  {
    public RdRoslynCodeCompletionItem(string text, RdCoords startCoords, RdCoords endCoords, List<string> tags, List<RdRoslynCompletionItemProperty> properties)
    {
      Text = text;
      StartCoords = startCoords;
      EndCoords = endCoords;
      Tags = tags;
      Properties = properties;
    }

    public string Text { get; }
    public RdCoords StartCoords { get; }
    public RdCoords EndCoords { get; }
    public List<string> Tags { get; }
    public List<RdRoslynCompletionItemProperty> Properties { get; }
  }
}
