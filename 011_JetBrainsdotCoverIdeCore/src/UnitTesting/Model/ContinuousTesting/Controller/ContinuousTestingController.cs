/*
 * Turns continuous testing on and off by holding the continuous testing session in an observable
 * property, null while off. Enable takes the facade's session as it is; SetTests and AppendTests
 * go through TakeTests, which gets or creates the session for a criterion, stores the criterion in
 * it and publishes the session. AppendTests widens the current criterion with AnyOfCriterion
 * instead of replacing it.
 */
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.Controller
{
  /// <summary>
  /// Holds the continuous testing session while continuous testing is on; the session's criterion
  /// says which tests it keeps running.
  /// </summary>
  [SolutionComponent]
  public class ContinuousTestingController : IContinuousTestingController
  {
    private readonly IUnitTestingFacade myUnitTestingFacade;
    private readonly IUnitTestSessionManager mySessionManager;

    public ContinuousTestingController(Lifetime lifetime, IUnitTestingFacade unitTestingFacade, IUnitTestSessionManager sessionManager)
    {
      myUnitTestingFacade = unitTestingFacade;
      mySessionManager = sessionManager;
      // No session at first: continuous testing is off.
      ContinuousTestingSession = new Property<IUnitTestSession>("ContinuousTestingController.ContinuousTestingSession", null);
      // The session repository destroying the session turns continuous testing off.
      unitTestingFacade.SessionRepository.SessionDestroyed.Advise(lifetime, session =>
      {
        // Other sessions are ignored, so destroying an ordinary session leaves the property as it
        // is.
        if (session.IsContinuousTestingSession()) ContinuousTestingSession.SetValue(null);
      });
    }

    public IProperty<IUnitTestSession> ContinuousTestingSession { get; }

    public void Enable() => ContinuousTestingSession.SetValue(myUnitTestingFacade.GetOrCreateContinuousTestingSession());

    public void Disable() => ContinuousTestingSession.SetValue(null);

    /// <summary>
    /// The session argument is not used; the elements' criterion replaces whatever the continuous
    /// testing session ran before.
    /// </summary>
    public void SetTests(IUnitTestSession session, UnitTestElements elements, bool explicitlyUserInduced) =>
      TakeTests(elements.Criterion, explicitlyUserInduced);

    public void AppendTests(IUnitTestSession session, UnitTestElements elements, bool explicitlyUserInduced)
    {
      var ctSession = myUnitTestingFacade.GetContinuousTestingSession();
      // Read without creating: with no session or no criterion yet, the new criterion is taken
      // alone; otherwise both are joined. Repeated appends nest: A, then B, then C matches (A or
      // B) or C.
      var current = ctSession?.Criterion.Value;
      TakeTests(current == null ? elements.Criterion : new AnyOfCriterion(current, elements.Criterion), explicitlyUserInduced);
    }

    private void TakeTests(IUnitTestElementCriterion criterion, bool explicitlyUserInduced)
    {
      var ctSession = myUnitTestingFacade.GetOrCreateContinuousTestingSession(criterion);
      // Assigned even after passing it to GetOrCreate, so a session that already existed holds the
      // new criterion too.
      ctSession.Criterion.Value = criterion;
      ContinuousTestingSession.SetValue(ctSession);
      // Only a user's own request brings the session's window up.
      if (explicitlyUserInduced) mySessionManager.OpenSession(ctSession, true);
    }

    private sealed class AnyOfCriterion : IUnitTestElementCriterion
    {
      private readonly IUnitTestElementCriterion myFirst, mySecond;

      public AnyOfCriterion(IUnitTestElementCriterion first, IUnitTestElementCriterion second)
      {
        myFirst = first;
        mySecond = second;
      }

      /// <summary>
      /// The second criterion is asked only when the first does not match.
      /// </summary>
      public bool Matches(IUnitTestElement element) => myFirst.Matches(element) || mySecond.Matches(element);

      public override string ToString() => $"{myFirst} or {mySecond}";
    }
  }
}
