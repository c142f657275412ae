// Stand-in for the vendor platform's ISourceGeneratorOutputFile: a file of the code model that a source
// generator wrote (the code model's stand-in has none).
namespace JetBrains.MelbeTra.Psi.SourceGenerators
{
  public interface ISourceGeneratorOutputFile : IPsiSourceFile
  {
  }
}
