// Stand-in for the vendor platform's ITestGenerationTemplatesProvider: the file templates a new
// test class is written from.
namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Templates
{
  public interface ITestGenerationTemplatesProvider
  {
  }
}
