// Stand-in for the vendor platform's ChatMessageParameters: a chat message's text as shown and as
// sent, and the code attached to it.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.AI
{
  public sealed record ChatMessageParameters(string DisplayText, string InternalText, IReadOnlyList<ChatMessageAttachment> Attachments);
}
