// Stand-in for the vendor platform's PFileDocument: a property list file (Info.plist) of the XML
// format, read into its root dictionary, or made of entries and written out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace JetBrains.Util
{
  public sealed class PFileDocument
  {
    private readonly Dictionary<string, XElement> myEntries;

    private PFileDocument(XElement dict)
    {
      myEntries = new Dictionary<string, XElement>();
      var elements = dict.Elements().ToList();
      for (var i = 0; i + 1 < elements.Count; i++)
        if (elements[i].Name.LocalName == "key")
          myEntries[elements[i].Value] = elements[++i];
    }

    /// <summary>An empty document, to add entries to and write.</summary>
    public PFileDocument() : this(new XElement("dict")) { }

    public void Add(string key, PValue value) => myEntries[key] = value.ToXml();

    /// <summary>The document in the XML format: the declaration, the document type, then the property list on its own lines.</summary>
    public string WriteToString()
    {
      var dict = new XElement("dict", myEntries.SelectMany(pair => new object[] { new XElement("key", pair.Key), pair.Value }));
      var document = new XDocument(new XDocumentType("plist", "-//Apple//DTD PLIST 1.0//EN", "http://www.apple.com/DTDs/PropertyList-1.0.dtd", null),
        new XElement("plist", new XAttribute("version", "1.0"), dict));
      return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + document;
    }

    /// <summary>The document of the file, or null where it is missing or not a property list of the XML format.</summary>
    public static PFileDocument ReadFile(VirtualFileSystemPath path)
    {
      try
      {
        var dict = XDocument.Load(path.FullPath).Root?.Elements().FirstOrDefault(e => e.Name.LocalName == "dict");
        return dict == null ? null : new PFileDocument(dict);
      }
      catch (Exception e) when (e is System.IO.IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
      {
        return null;
      }
    }

    public string GetString(string key) => myEntries.TryGetValue(key, out var value) && value.Name.LocalName == "string" ? value.Value : null;

    public PFileDocument GetDictionary(string key) => myEntries.TryGetValue(key, out var value) && value.Name.LocalName == "dict" ? new PFileDocument(value) : null;

    public DateTime? GetDate(string key) =>
      myEntries.TryGetValue(key, out var value) && value.Name.LocalName == "date" && DateTime.TryParse(value.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var date) ? date : null;
  }
}
