// Stand-in for the vendor platform's ICodeStructureBlockStart: an item of a file's structure that opens a block (a region).
namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public interface ICodeStructureBlockStart
  {
  }
}
