// Stand-in for the vendor platform's texts of its code-editing features (each key's text is its name).

namespace JetBrains.MelbeTra.Features.Intellisense.Resources
{
  public static class Strings
  {
    public static string CommentWithLineCommentActionText => "CommentWithLineCommentActionText";
  }
}
