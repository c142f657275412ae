// Stand-in for the vendor platform's RdFault: an exception of the other side, by its type name,
// message and text.
using System;

namespace JetBrains.Rd.Tasks
{
  public class RdFault : Exception
  {
    public RdFault(string reasonTypeFqn, string reasonMessage, string reasonAsText, Exception reason = null)
      : base(reasonMessage, reason)
    {
      ReasonTypeFqn = reasonTypeFqn;
      ReasonMessage = reasonMessage;
      ReasonAsText = reasonAsText;
    }

    public RdFault(Exception reason) : this(reason.GetType().FullName, reason.Message, reason.ToString(), reason) { }

    public string ReasonTypeFqn { get; }
    public string ReasonMessage { get; }
    public string ReasonAsText { get; }

    public override string ToString() => ReasonAsText ?? base.ToString();
  }
}
