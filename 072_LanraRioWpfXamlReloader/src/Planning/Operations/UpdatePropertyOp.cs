/*
 * Pairs a property edit with its target element and an optional old element as a planned step;
 * diagnostics print key, property name and edit kind.
 */
using System.Text;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;


namespace LanraRio.Wpf.XamlReloader.Planning.Operations
{
  public record UpdatePropertyOp(ElementKey TargetKey, XamlElement TargetElement, PropertyEdit Edit, [CanBeNull] XamlElement OldElement) : Operation
  {
    public static UpdatePropertyOp Create(XamlElement targetElement, PropertyEdit propertyEdit, [CanBeNull] XamlElement oldElement = null)
    {
      // Taking the key from targetElement keeps TargetKey equal to TargetElement.Key when built
      // here.
      return new UpdatePropertyOp(targetElement.Key, targetElement, propertyEdit, oldElement);
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      builder.Append(TargetKey).Append(' ').Append(Edit.Name).Append(':').Append(Edit.Kind);
      return true;
    }
  }
}
