// Stand-in for the vendor platform's component attributes' base: marks a class that the component
// container creates once, with its constructor's arguments.
using JetBrains.Application.Parts;
using System;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Components
{
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public abstract class ComponentAttribute : Attribute
  {
    protected ComponentAttribute(Instantiation instantiation) { Instantiation = instantiation; }
    public Instantiation Instantiation { get; }
  }
}
