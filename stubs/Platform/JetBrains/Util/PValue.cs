// Stand-in for the vendor platform's PValue: a value of a property list (Info.plist), written as its
// XML element.
using System.Xml.Linq;

namespace JetBrains.Util
{
  public abstract class PValue
  {
    internal abstract XElement ToXml();
  }
}
