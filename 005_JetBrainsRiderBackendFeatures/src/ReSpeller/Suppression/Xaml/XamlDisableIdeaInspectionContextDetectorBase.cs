/*
 * Turns a XAML tree node and an inspection id into the document range and severity id that a
 * suppression should cover. Subclasses supply the expected inspection id and four severity ids.
 * Detection tries, in this order, the enclosing comment, then the enclosing tag, then the
 * attribute inside that tag.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.MelbeTra.Psi.Xaml.Tree;
using JetBrains.MelbeTra.Psi.Xml.Tree;
using JetBrains.Rider.Backend.Features.Inspections.Suppression;
using JetBrains.Rider.Backend.Features.ReSpeller.Daemon;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Suppression.Xaml;

public abstract class XamlDisableIdeaInspectionContextDetectorBase : IDisableIdeaInspectionContextDetector
{
  protected abstract string ExpectedInspectionId { get; }
  protected abstract string CommentSeverityId { get; }
  protected abstract string IdentifierSeverityId { get; }
  protected abstract string MarkupAttributeSeverityId { get; }
  protected abstract string MarkupTextSeverityId { get; }

  public (DocumentRange Range, string SeverityId)? TryDetect(ITreeNode node, string ideaInspectionId)
  {
    // Another inspection id means another detector handles it, so the result is null.
    if (ideaInspectionId != ExpectedInspectionId)
      return null;

    // Comments win over everything else, so a node inside an XML comment never reaches the tag
    // logic.
    var containingComment = node.GetContainingNode<IXmlComment>();
    if (containingComment != null)
      return (containingComment.GetDocumentRange(), CommentSeverityId);

    var containingAttribute = node.GetContainingNode<IXamlAttribute>();
    var containingTag = node.GetContainingNode<IXmlTag>();
    if (containingTag == null)
      return null;
    // When the tag does not contain the enclosing attribute, the node counts as tag text and the
    // whole tag range is returned.
    if (!containingTag.Contains(containingAttribute))
      return (containingTag.GetDocumentRange(), MarkupTextSeverityId);

    // Attributes that declare a name get the identifier severity; every other attribute gets the
    // markup-attribute severity over its own range.
    if (containingAttribute is IDeclarationNameAttribute)
      return (containingAttribute.GetDocumentRange(), IdentifierSeverityId);

    return (containingAttribute.GetDocumentRange(), MarkupAttributeSeverityId);
  }
}
