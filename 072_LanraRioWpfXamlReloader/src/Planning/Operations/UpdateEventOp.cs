/*
 * Pairs a target element key with an event edit as a planned step; diagnostics print the key, the
 * event name and the edit kind.
 */
using System.Text;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Matching;


namespace LanraRio.Wpf.XamlReloader.Planning.Operations
{
  public record UpdateEventOp(ElementKey TargetKey, EventEdit Edit) : Operation
  {
    public static UpdateEventOp Create(ElementKey targetKey, EventEdit edit)
    {
      return new UpdateEventOp(targetKey, edit);
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      builder.Append(TargetKey).Append(' ').Append(Edit.EventName).Append(':').Append(Edit.Kind);
      return true;
    }
  }
}
