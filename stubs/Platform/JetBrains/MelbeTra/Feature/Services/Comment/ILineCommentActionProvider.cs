// Stand-in for the vendor platform's line-comment provider of a language: how its lines are commented.

namespace JetBrains.MelbeTra.Feature.Services.Comment
{
  public interface ILineCommentActionProvider
  {
    string StartLineCommentMarker { get; }
  }
}
