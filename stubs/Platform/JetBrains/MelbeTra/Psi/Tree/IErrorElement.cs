// Stand-in for the vendor platform's IErrorElement: a node where the parser found an error.

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IErrorElement : ITreeNode
  {
    string ErrorDescription { get; }
  }
}
