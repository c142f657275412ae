// Stand-in for the vendor platform's IBlockCommentActionProvider: a language's block comments (a
// service of its syntax tree; the stand-in's files have none).
namespace JetBrains.MelbeTra.Feature.Services.Comment
{
  public interface IBlockCommentActionProvider
  {
  }
}
