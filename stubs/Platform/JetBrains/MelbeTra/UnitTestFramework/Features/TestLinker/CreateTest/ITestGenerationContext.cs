// Stand-in for the vendor platform's ITestGenerationContext: what a test generation works on: the
// source file of the code under test and the document of its test file.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public interface ITestGenerationContext
  {
    IPsiSourceFile SourceFile { get; }
    IDocument TestDocument { get; }
  }
}
