// Stand-in for the analyzer worker's protocol model's property of a completion item: a name and its data.
namespace JetBrains.Roslyn.Host.Models
{
  public class RdRoslynCompletionItemProperty
  {
    public RdRoslynCompletionItemProperty(string name, string data)
    {
      Name = name;
      Data = data;
    }

    public string Name { get; }
    public string Data { get; }
  }
}
