// Stand-in for the vendor platform's PDictionary: a dictionary of a property list, its keys in order.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace JetBrains.Util
{
  public sealed class PDictionary : PValue
  {
    private readonly IDictionary<string, PValue> myValues;

    public PDictionary(IDictionary<string, PValue> values) { myValues = values; }

    internal override XElement ToXml() =>
      new XElement("dict", myValues.SelectMany(pair => new object[] { new XElement("key", pair.Key), pair.Value.ToXml() }));
  }
}
