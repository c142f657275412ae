/*
 * Binds the XAML suppression-context detector to the grammar inspection id and gives each detected
 * context its grammar-mistake severity id. The base class does the detection.
 */
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.MelbeTra.Psi.Xaml.LanguageService;
using JetBrains.Rider.Backend.Features.Inspections.Suppression;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Suppression.Xaml;

[Language(typeof(XamlLanguage), Instantiation.DemandAnyThreadSafe)]
public class XamlDisableGrazieInspectionContextDetector : XamlDisableIdeaInspectionContextDetectorBase
{
  protected override string ExpectedInspectionId => "GrazieInspection";

  protected override string CommentSeverityId => "GrammarMistakeInComment";

  /// <summary>
  /// Name-declaring attributes reuse the string-literal grammar id, because the lookup has no
  /// separate identifier entry.
  /// </summary>
  protected override string IdentifierSeverityId => "GrammarMistakeInStringLiteral";

  protected override string MarkupAttributeSeverityId => "GrammarMistakeInMarkupAttribute";

  protected override string MarkupTextSeverityId => "GrammarMistakeInMarkupText";
}
