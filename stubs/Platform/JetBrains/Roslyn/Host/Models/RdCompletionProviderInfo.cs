// Stand-in for the analyzer worker's protocol model's RdCompletionProviderInfo: a completion provider of a project.
namespace JetBrains.Roslyn.Host.Models
{
  public class RdCompletionProviderInfo
  {
    public RdCompletionProviderInfo(string name) => Name = name;

    public string Name { get; }
  }
}
