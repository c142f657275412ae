// Stand-in for the vendor platform's CodeStructurePresentationState: the state a file structure's items are presented in.
namespace JetBrains.MelbeTra.Features.Inspections.CodeStructure
{
  public class CodeStructurePresentationState
  {
  }
}
