// Stand-in for the vendor platform's ScopeCategoryUIProviderAttribute: marks a category of template
// scopes that the options pages show, a shell component, with its priority and filter.
using JetBrains.Application;
using JetBrains.Application.Parts;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  public sealed class ScopeCategoryUIProviderAttribute : ShellComponentAttribute
  {
    public ScopeCategoryUIProviderAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }

    public double Priority { get; set; }
    public ScopeFilter ScopeFilter { get; set; }
  }
}
