// Stand-in for the vendor platform's TypeConverterUtil: values kept as XML text.
using System;
using System.Xml;

namespace JetBrains.Util.Reflection
{
  public static class TypeConverterUtil
  {
    /// <summary>Reads the value from the root element of the XML text.</summary>
    public static T FromStringThruXml<T>(string xml, Func<XmlElement, T> read)
    {
      var document = new XmlDocument();
      document.LoadXml(xml);
      return read(document.DocumentElement);
    }
  }
}
