// Stand-in for the vendor platform's ITokenCounter: how many tokens of a language model a text takes.
namespace JetBrains.MelbeTra.Feature.Services.AI
{
  public interface ITokenCounter
  {
    int Count(string text);
  }
}
