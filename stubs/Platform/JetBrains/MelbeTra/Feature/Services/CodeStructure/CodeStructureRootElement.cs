// Stand-in for the vendor platform's CodeStructureRootElement: the root of a file's structure.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public class CodeStructureRootElement : CodeStructureElement
  {
    public CodeStructureRootElement(IFile file) : base(null) { File = file; }

    public IFile File { get; }
  }
}
