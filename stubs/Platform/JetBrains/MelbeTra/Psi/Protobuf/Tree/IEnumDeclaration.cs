// Stand-in for the vendor platform's IEnumDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Protobuf.Tree
{
  public interface IEnumDeclaration : IProtobufTreeNode
  {
    ITreeNode Body { get; }
    IIdentifier Name { get; }
  }
}
