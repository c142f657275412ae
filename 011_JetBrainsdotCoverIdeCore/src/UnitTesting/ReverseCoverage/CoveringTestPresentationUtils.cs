/*
 * Formats a covering unit test as rich text, splitting its test id into prefix and short name for
 * a localized markdown template.
 */
using System;
using JetBrains.Annotations;
using JetBrains.dotCover.Ide.Core.Highlighting.Model.MarkerTooltipBuilders;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.UI.RichText;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.ReverseCoverage;

public static class CoveringTestPresentationUtils
{
  public static RichText ToPresentation([NotNull] this IUnitTestSession session,
                                        [NotNull] IUnitTestElement element)
  {
    var id = element.NaturalId.TestId;
    // For "A.B.Test", LastIndexOf gives 3, so dotPos is 4: the prefix "A.B." keeps its dot and the
    // short name is "Test"; with no dot, dotPos is 0 and the prefix is empty.
    var dotPos = id.LastIndexOf('.') + 1;
    var namespacePart = id.Substring(0, dotPos);
    var shortName = id[dotPos..];
    return RichTextExtension.FromMarkdown(Strings.CoveringTestsPopup_TestPresentationText, namespacePart, shortName, session.Name.Value);
  }
}
