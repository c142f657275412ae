/*
 * Issues increasing session ids from one static counter shared by all instances, starting at 1.
 */
namespace DPA.Core.ControllerScope;

public class MediatorSessionIdGenerator
{
  private static long ourSessionId;

  public MediatorSessionId GetNextSessionId()
  {
    return new MediatorSessionId(++ourSessionId);
  }
}
