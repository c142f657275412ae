// Stand-in for the vendor platform's ChatContextDataProvider: how far the AI assistant's context of a
// project reaches.
namespace JetBrains.MelbeTra.Feature.Services.AI.Context.DataProviders
{
  public abstract class ChatContextDataProvider
  {
    public enum ContextLevel
    {
      ProjectOnly,
      Recursive,
      RecursiveDependencies
    }
  }
}
