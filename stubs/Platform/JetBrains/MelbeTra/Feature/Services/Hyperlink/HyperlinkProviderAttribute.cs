// Stand-in for the vendor platform's HyperlinkProviderAttribute: marks a hyperlink provider (a solution component), with its priority among them.
using System;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Hyperlink
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class HyperlinkProviderAttribute : SolutionComponentAttribute
  {
    public HyperlinkProviderAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }

    public double Priority { get; set; }
  }
}
