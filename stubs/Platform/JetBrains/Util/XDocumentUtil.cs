// Stand-in for the vendor platform's XDocumentUtil: loads XML files (or tries to).
using System.Xml.Linq;

namespace JetBrains.Util
{
  public static class XDocumentUtil
  {
    public static XDocument Load(VirtualFileSystemPath path, LoadOptions options = LoadOptions.None) =>
      XDocument.Load(path.FileAccessPath, options);

    /// <summary>The XML of the file, null where it is missing or not well-formed.</summary>
    public static XDocument TryLoad(VirtualFileSystemPath path, LoadOptions options = LoadOptions.None)
    {
      try
      {
        return System.IO.File.Exists(path.FullPath) ? XDocument.Load(path.FullPath, options) : null;
      }
      catch (System.Xml.XmlException)
      {
        return null;
      }
    }

    /// <summary>Where a created element goes among its parent's children.</summary>
    public enum Position
    {
      Beginning,
      End
    }

    /// <summary>The parent's first child element of the name, created at the position where it has none.</summary>
    public static XElement FindOrCreateSingleElement(this XElement parent, string name, Position position)
    {
      var element = parent.Element(XName.Get(name));
      if (element != null) return element;
      element = new XElement(XName.Get(name));
      if (position == Position.Beginning) parent.AddFirst(element);
      else parent.Add(element);
      return element;
    }
  }
}
