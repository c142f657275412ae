// Stand-in for the vendor platform's ViewAttribute: marks the view the platform creates for a view
// model of the kind given.
using System;

namespace JetBrains.Application.UI.Automation
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ViewAttribute : Attribute
  {
    public ViewAttribute(ViewKind kind) { Kind = kind; }
    public ViewKind Kind { get; }
  }
}
