// Stand-in for the vendor platform's IMessageDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Protobuf.Tree
{
  public interface IMessageDeclaration : IProtobufTreeNode
  {
    ITreeNode Body { get; }
    IIdentifier Name { get; }
  }
}
