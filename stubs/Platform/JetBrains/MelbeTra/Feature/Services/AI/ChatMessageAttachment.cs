// Stand-in for the vendor platform's attachment of a chat message: code of a file.
namespace JetBrains.MelbeTra.Feature.Services.AI
{
  public sealed record ChatMessageAttachment(string FileName, string Text);
}
