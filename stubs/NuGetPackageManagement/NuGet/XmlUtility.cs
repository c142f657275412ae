// Stand-in for NuGet's XmlUtility: reads an XML file without resolving its document type
// definitions.
using System.Xml;
using System.Xml.Linq;

namespace NuGet
{
  public static class XmlUtility
  {
    public static XDocument LoadSafe(string filePath)
    {
      using var reader = XmlReader.Create(filePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
      return XDocument.Load(reader);
    }
  }
}
