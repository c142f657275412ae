/*
 * Wraps an element edit as a create step keyed by the edit's own key; its diagnostic text shows
 * only that key.
 */
using System.Text;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Matching;


namespace LanraRio.Wpf.XamlReloader.Planning.Operations
{
  public record CreateElementOp(ElementKey Key, ElementEdit Edit) : Operation
  {
    public static CreateElementOp Create(ElementEdit edit)
    {
      return new CreateElementOp(edit.Key, edit);
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      builder.Append(Key);
      return true;
    }
  }
}
