// Stand-in for the vendor platform's DeclaredElementCodeFragmentResult: the code of a code element's
// first declaration.
namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record DeclaredElementCodeFragmentResult(string CLRName, CodeFragment PrimaryCodeFragment);
}
