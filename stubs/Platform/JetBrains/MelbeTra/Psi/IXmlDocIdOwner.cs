// Stand-in for the vendor platform's IXmlDocIdOwner: an element with an XML documentation id ("T:System.String").
namespace JetBrains.MelbeTra.Psi
{
  public interface IXmlDocIdOwner
  {
    string XMLDocId { get; }
  }
}
