// Stand-in for the vendor platform's GPTChatTokenCounter: counts a text's tokens of the chat models with
// the SharpToken package's encoding of the profile.
using SharpToken;

namespace JetBrains.MelbeTra.Feature.Services.AI
{
  public class GPTChatTokenCounter : ITokenCounter
  {
    private readonly GptEncoding myEncoding;

    public GPTChatTokenCounter(TokenProfile profile) { myEncoding = GptEncoding.GetEncoding("cl100k_base"); }

    /// <summary>A counter of the default profile.</summary>
    public GPTChatTokenCounter() : this(TokenProfile.Default) { }

    public int Count(string text) => myEncoding.Encode(text).Count;
  }
}
