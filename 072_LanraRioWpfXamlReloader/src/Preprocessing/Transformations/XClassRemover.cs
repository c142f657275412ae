/*
 * Deletes the Class attribute in the XAML 2006 namespace from the root element, if present; a
 * document without a root throws InvalidOperationException.
 */
using System;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;

internal class XClassRemover : IXamlTransformation
{
  public void Transform(XDocument document)
  {
    if (document.Root == null)
    {
      throw new InvalidOperationException("XAML document has no root element");
    }

    document.Root.Attribute(XamlNamespaces.Xaml2006Namespace + "Class")?.Remove();
  }
}
