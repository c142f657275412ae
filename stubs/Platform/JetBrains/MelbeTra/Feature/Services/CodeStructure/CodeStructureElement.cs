// Stand-in for the vendor platform's CodeStructureElement: a node of a file's structure, with its children.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public abstract class CodeStructureElement
  {
    private readonly List<CodeStructureElement> myChildren = new List<CodeStructureElement>();

    protected CodeStructureElement(CodeStructureElement parent)
    {
      Parent = parent;
      parent?.myChildren.Add(this);
    }

    public CodeStructureElement Parent { get; }
    public IList<CodeStructureElement> Children => myChildren;

    /// <summary>How the element shows in the file structure view; null for one that does not show there.</summary>
    public virtual IFileStructureAspect GetFileStructureAspect() => null;
  }
}
