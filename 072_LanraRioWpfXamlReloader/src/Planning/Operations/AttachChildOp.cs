/*
 * Describes attaching a child element to its parent at a position, optionally via a hosted
 * property, with Create reading these from a model.
 */
using System;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils;


namespace LanraRio.Wpf.XamlReloader.Planning.Operations
{
  public record AttachChildOp(ElementKey ChildKey, ElementKey ParentKey, int ChildIndex, [CanBeNull] string HostedProperty) : Operation
  {
    public static AttachChildOp Create(ElementKey childKey, XamlModel model)
    {
      var childElement = model.Elements.GetValue(childKey);
      var parentElement = model.Elements.GetValue(childElement.ParentKey);
      // The child must be in the parent's Children, else FindIndex gives -1 and the next indexing
      // throws; for [A, B, C] and key B, index is 1.
      var index = Array.FindIndex(parentElement.Children, c => c.Key == childKey);

      var hostedProperty = parentElement.Children[index].HostedProperty;

      return new AttachChildOp(childKey, childElement.ParentKey, index, hostedProperty);
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      builder.Append($"attach {ChildKey} to {ParentKey} @{ChildIndex}");
      if (HostedProperty != null)
        builder.Append($" via {HostedProperty}");

      return true;
    }
  }
}
