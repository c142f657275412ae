/*
 * Reads unit test data from the session in a data context: the selected elements, all elements, or
 * the session itself. Each accessor returns null when the context lacks the data.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Actions;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;

namespace JetBrains.dotCover.Ide.Core.UnitTesting
{
  public static class UnitTestingExtension
  {
    [CanBeNull]
    public static UnitTestElements TryGetSelectedUnitTestElementsFromContextSession(this IDataContext context) =>
      context.GetData(UnitTestDataConstants.Session.IN_CONTEXT.Elements.Selected);

    [CanBeNull]
    public static UnitTestElements TryGetAllUnitTestElementsFromContextSession(this IDataContext context) =>
      context.GetData(UnitTestDataConstants.Session.IN_CONTEXT.Elements.All);

    [CanBeNull]
    public static IUnitTestSession TryGetSessionFromContextSession(this IDataContext context) =>
      context.GetData(UnitTestDataConstants.Session.IN_CONTEXT.Tree)?.Session;
  }
}
