// Stand-in for the vendor platform's IVBAttribute: a Visual Basic attribute, by its type's name and its arguments.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBAttribute : ITreeNode
  {
    IVBTypeName AttributeType { get; }
    IList<IVBArgument> Arguments { get; }
  }
}
