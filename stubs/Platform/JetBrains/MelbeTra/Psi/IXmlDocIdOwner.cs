// Stand-in for the vendor platform's IXmlDocIdOwner: an element with an id in XML documentation.
namespace JetBrains.MelbeTra.Psi
{
  public interface IXmlDocIdOwner : IDeclaredElement
  {
    string XMLDocId { get; }
  }
}
