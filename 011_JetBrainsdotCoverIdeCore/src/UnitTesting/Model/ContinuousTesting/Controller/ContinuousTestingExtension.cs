/*
 * Locates and creates the single continuous testing session, identified by a fixed Guid in the
 * session repository. The facade overloads delegate to the repository versions.
 * IsContinuousTestingSession and IsContinuousTestingSessionId match sessions by comparing against
 * that same id.
 */
using System;
using JetBrains.Annotations;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.Controller
{
  public static class ContinuousTestingExtension
  {
    private const string ContinuousTestingName = "Continuous Testing";
    /// <summary>
    /// Every lookup and the creation below use this one id, so the repository holds at most one
    /// continuous testing session.
    /// </summary>
    private static readonly Guid ourContinuousTestingId = new Guid("58C56B00-F81E-48FD-A74F-C8E84271FCF4");

    [CanBeNull]
    public static IUnitTestSession GetContinuousTestingSession([NotNull] this IUnitTestingFacade unitTestingFacade) =>
      unitTestingFacade.SessionRepository.GetById(ourContinuousTestingId);

    [CanBeNull]
    public static IUnitTestSession GetContinuousTestingSession([NotNull] this IUnitTestSessionRepository sessionRepository)
    {
      return sessionRepository.GetById(ourContinuousTestingId);
    }

    [NotNull]
    public static IUnitTestSession GetOrCreateContinuousTestingSession([NotNull] this IUnitTestingFacade unitTestingFacade, IUnitTestElementCriterion criterion = null)
    {
      return GetOrCreateContinuousTestingSession(unitTestingFacade.SessionRepository, criterion);
    }

    [NotNull]
    public static IUnitTestSession GetOrCreateContinuousTestingSession([NotNull] this IUnitTestSessionRepository sessionRepository, IUnitTestElementCriterion criterion = null)
    {
      var existingSession = sessionRepository.GetById(ourContinuousTestingId);
      // An existing session is returned as is; the criterion argument is ignored in that case.
      if (existingSession != null)
        return existingSession;

      // When no criterion is given, a new session covers the whole solution.
      var ct = criterion ?? SolutionCriterion.Instance;
      return sessionRepository.CreateSession(ct, ContinuousTestingName, ourContinuousTestingId);
    }

    public static bool IsContinuousTestingSession([NotNull] this IUnitTestSession session) =>
      session.Id == ourContinuousTestingId;

    public static bool IsContinuousTestingSessionId(this Guid id) => id == ourContinuousTestingId;
  }
}
