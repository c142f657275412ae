/*
 * Wraps a long session id. Empty holds -1, and the explicit cast back to long exposes the raw
 * value.
 */
namespace DPA.Core.ControllerScope;

//Unique identifier of ProfilingSession on ProcessHost
public readonly struct MediatorSessionId
{
  public MediatorSessionId(long value)
  {
    myValue = value;
  }

  public static readonly MediatorSessionId Empty = new(-1);

  public static explicit operator long(MediatorSessionId id)
  {
    return id.myValue;
  }

  public override string ToString()
  {
    return myValue.ToString();
  }

  private readonly long myValue;
}
