// Stand-in for the vendor platform's ChatContextData: the context of the IDE's state that the AI
// assistant's chat is given, as text.
namespace JetBrains.MelbeTra.Feature.Services.AI.Context
{
  public sealed record ChatContextData(string Text);
}
