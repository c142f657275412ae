// Stand-in for the vendor platform's IRazorTagHelperRelatedReference (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.Razor.References
{
  public interface IRazorTagHelperRelatedReference : IReference
  {
  }
}
