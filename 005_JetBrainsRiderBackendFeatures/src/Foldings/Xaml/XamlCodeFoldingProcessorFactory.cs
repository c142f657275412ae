/*
 * Registers the XML folding processor factory as is for XAML, so XAML tags and comments fold the
 * same way XML does.
 */
using JetBrains.Application.Parts;
using JetBrains.Rider.Backend.Features.Foldings.Xml;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Xaml;

namespace JetBrains.Rider.Backend.Features.Foldings.Xaml
{
  [Language(typeof(XamlLanguage), Instantiation.DemandAnyThreadSafe)]
  public class XamlCodeFoldingProcessorFactory : XmlCodeFoldingProcessorFactory
  {
  }
}
