using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Preprocessing;

/// <summary>
/// A xaml document may have temporary requirements that need to be modified before it can be used by the primary
/// parsing logic, that may rely typically on WPF XML.
/// This is an internal interface for defining these transformations to written to the file directly before reading.
/// </summary>
interface IXamlTransformation {
  /// <summary>
  /// Mutates the document in place; nothing is returned.
  /// </summary>
  void Transform(XDocument document);
}
