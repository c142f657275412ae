/*
 * Pairs a target element key with a name edit as a planned step, printing only the key and the
 * edit's kind in diagnostics.
 */
using System.Text;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Matching;


namespace LanraRio.Wpf.XamlReloader.Planning.Operations
{
  public record UpdateNameOp(ElementKey TargetKey, NameEdit Edit) : Operation
  {
    public static UpdateNameOp Create(ElementKey targetKey, NameEdit edit)
    {
      return new UpdateNameOp(targetKey, edit);
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      builder.Append(TargetKey).Append(' ').Append(Edit.Kind);
      return true;
    }
  }
}
