// Stand-in for the vendor platform's PString: a string of a property list.
using System.Xml.Linq;

namespace JetBrains.Util
{
  public sealed class PString : PValue
  {
    private readonly string myValue;

    public PString(string value) { myValue = value; }

    internal override XElement ToXml() => new XElement("string", myValue);
  }
}
