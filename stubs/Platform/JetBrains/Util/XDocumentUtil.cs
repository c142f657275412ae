// Stand-in for the vendor platform's XDocumentUtil: loads XML files.
using System.Xml.Linq;

namespace JetBrains.Util
{
  public static class XDocumentUtil
  {
    public static XDocument Load(VirtualFileSystemPath path, LoadOptions options = LoadOptions.None) =>
      XDocument.Load(path.FileAccessPath, options);
  }
}
