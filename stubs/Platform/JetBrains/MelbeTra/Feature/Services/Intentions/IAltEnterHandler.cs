// Stand-in for the vendor platform's IAltEnterHandler: a handler of the IDE's Alt+Enter for one kind of client.
namespace JetBrains.MelbeTra.Feature.Services.Intentions
{
  public interface IAltEnterHandler
  {
  }
}
