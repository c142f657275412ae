/*
 * Describes detaching a child element from its parent via an optional hosted property; Create
 * reads both from a model, keeping no position.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils;


namespace LanraRio.Wpf.XamlReloader.Planning.Operations
{
  public record DetachChildOp(ElementKey ChildKey, ElementKey ParentKey, [CanBeNull] string HostedProperty) : Operation
  {
    public static DetachChildOp Create(ElementKey childKey, XamlModel model)
    {
      var childElement = model.Elements.GetValue(childKey);
      var parentElement = model.Elements.GetValue(childElement.ParentKey);
      // The index only serves to find the hosted property; if the child is missing from the
      // parent's Children, FindIndex gives -1 and indexing throws.
      var index = Array.FindIndex(parentElement.Children, c => c.Key == childKey);

      var hostedProperty = parentElement.Children[index].HostedProperty;

      return new DetachChildOp(childKey, childElement.ParentKey, hostedProperty);
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      builder.Append($"detach {ChildKey} from {ParentKey}");
      if (HostedProperty != null)
        builder.Append($" via {HostedProperty}");

      return true;
    }
  }
}
