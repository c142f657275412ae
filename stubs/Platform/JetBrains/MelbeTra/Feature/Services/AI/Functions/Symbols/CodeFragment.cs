// Stand-in for the vendor platform's CodeFragment: the code of a declaration and its file.
namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record CodeFragment(string Text, string AbsoluteFilePath);
}
