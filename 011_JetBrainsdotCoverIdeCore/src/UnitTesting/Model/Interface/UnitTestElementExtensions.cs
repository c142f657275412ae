/*
 * Converts a unit test element into a DotCoverTestId by copying the four parts of its natural id,
 * throwing ArgumentNullException on null despite the NotNull annotation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using JetBrains.dotCover.Core.UnitTesting;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface
{
  public static class UnitTestElementExtensions
  {
    [PublicAPI]
    public static DotCoverTestId GetTestId([NotNull] this IUnitTestElement element)
    {
      if (element == null) throw new ArgumentNullException(nameof(element));
      var id = element.NaturalId;
      return new DotCoverTestId(id.TestId, id.ProjectId, id.TargetFrameworkId, id.ProviderId);
    }
  }
}
