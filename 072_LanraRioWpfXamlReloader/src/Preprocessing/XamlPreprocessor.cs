/*
 * Applies each given transformation in order to the same document, changing it in place, and
 * returns that same instance.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Preprocessing;

internal class XamlPreprocessor
{
  public XDocument Preprocess(XDocument doc, params IEnumerable<IXamlTransformation> transformations)
  {
    foreach (var transformation in transformations)
    {
      transformation.Transform(doc);
    }

    return doc;
  }
}
