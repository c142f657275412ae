/*
 * Marks classes that DotTrace registers from the catalog into each SDK parent container, passing
 * the instantiation mode on.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Parts;

namespace JetBrains.DotTrace.Sdk;

[MeansImplicitUse]
[AttributeUsage(AttributeTargets.Class)]
public class DotTraceSdkComponentAttribute : ComponentAttribute
{
  public DotTraceSdkComponentAttribute(Instantiation instantiation) : base(instantiation)
  {
  }
}
