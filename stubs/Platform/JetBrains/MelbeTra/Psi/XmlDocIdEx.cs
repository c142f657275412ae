// Stand-in for the vendor platform's XML documentation id of a declared element.
namespace JetBrains.MelbeTra.Psi
{
  public static class XmlDocIdEx
  {
    extension(IDeclaredElement element)
    {
      /// <summary>The element's id in XML documentation, where it has one.</summary>
      public string XMLDocId => (element as IXmlDocIdOwner)?.XMLDocId;
    }
  }
}
