/*
 * Selects test elements whose result in one session carries a given status flag. Matches asks the
 * result manager on every call, so it follows results as they change. CreateSnapshot instead
 * freezes the elements matching at that moment into a fixed criterion. Equality depends on session
 * id and status only.
 */
using System.Linq;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public class RiderUnitTestStatusCriterion : IUnitTestElementCriterion
  {
    private readonly IUnitTestResultManager myResultManager;
    private readonly IUnitTestSession mySession;
    private readonly UnitTestStatus myStatus;

    /// <summary>
    /// Internal, so only code in this assembly creates these criteria.
    /// </summary>
    internal RiderUnitTestStatusCriterion(IUnitTestResultManager resultManager, IUnitTestSession session, UnitTestStatus status)
    {
      myResultManager = resultManager;
      mySession = session;
      myStatus = status;
    }

    public bool Matches(IUnitTestElement element)
    {
      var result = myResultManager.GetResult(element, mySession);
      return result.Status.Has(myStatus);
    }

    public IUnitTestElementCriterion CreateSnapshot()
    {
      // Only elements already in the session are tested, so the snapshot never includes elements
      // from outside it.
      var elements = mySession.Elements.Where(Matches).ToArray();
      return TestElementCriterion.From(elements);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as RiderUnitTestStatusCriterion);
    }

    /// <summary>
    /// Both untyped overloads cast and delegate, so an object of another type becomes null and
    /// compares unequal.
    /// </summary>
    public bool Equals(IUnitTestElementCriterion other)
    {
      return Equals(other as RiderUnitTestStatusCriterion);
    }

    public bool Equals(RiderUnitTestStatusCriterion other)
    {
      if (other == null) return false;
      if (ReferenceEquals(other, this)) return true;
      // The result manager is left out, so two criteria built with different managers but the same
      // session id and status are equal.
      return mySession.Id == other.mySession.Id && myStatus == other.myStatus;
    }
  }
}
