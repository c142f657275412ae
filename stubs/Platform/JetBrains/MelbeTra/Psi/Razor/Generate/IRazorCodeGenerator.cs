// Stand-in for the vendor platform's IRazorCodeGenerator: a language's generator of the code of a
// Razor page, a service of its file type (the platform's stand-in registers none).
using JetBrains.MelbeTra.Psi.Razor.Tree;

namespace JetBrains.MelbeTra.Psi.Razor.Generate
{
  public interface IRazorCodeGenerator
  {
    RazorGenerationResult Generate(IRazorFile file, IPsiSourceFile sourceFile, bool fullGeneration);
  }
}
