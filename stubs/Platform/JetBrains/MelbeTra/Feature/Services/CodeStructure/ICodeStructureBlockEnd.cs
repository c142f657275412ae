// Stand-in for the vendor platform's ICodeStructureBlockEnd: an item of a file's structure that closes a block.
namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public interface ICodeStructureBlockEnd
  {
  }
}
