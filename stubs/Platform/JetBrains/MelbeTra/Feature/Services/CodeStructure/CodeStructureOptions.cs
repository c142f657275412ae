// Stand-in for the vendor platform's CodeStructureOptions: how a file's structure is built.
namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public sealed class CodeStructureOptions
  {
    public static readonly CodeStructureOptions Default = new CodeStructureOptions();
  }
}
