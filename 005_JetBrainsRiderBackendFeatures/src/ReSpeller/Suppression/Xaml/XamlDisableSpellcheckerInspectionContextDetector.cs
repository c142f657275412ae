/*
 * Binds the XAML suppression-context detector to the spell-checking inspection id and maps each
 * detected context to the matching typo severity id. Detection itself is inherited.
 */
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.Rider.Backend.Features.Inspections.Suppression;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Suppression.Xaml;

[Language(typeof(XamlLanguage), Instantiation.DemandAnyThreadSafe)]
public class XamlDisableSpellcheckerInspectionContextDetector : XamlDisableIdeaInspectionContextDetectorBase
{
  protected override string ExpectedInspectionId => "SpellCheckingInspection";

  protected override string CommentSeverityId => "CommentTypo";

  protected override string IdentifierSeverityId => "IdentifierTypo";

  protected override string MarkupAttributeSeverityId => "MarkupAttributeTypo";

  protected override string MarkupTextSeverityId => "MarkupTextTypo";
}
