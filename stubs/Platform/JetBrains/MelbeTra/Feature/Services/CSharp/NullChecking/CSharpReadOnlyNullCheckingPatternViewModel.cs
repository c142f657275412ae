// Stand-in for the vendor platform's CSharpReadOnlyNullCheckingPatternViewModel: a built-in pattern
// of a C# null check, which the user orders but does not edit.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.NullChecking
{
  public class CSharpReadOnlyNullCheckingPatternViewModel : ICSharpNullCheckingPatternViewModel
  {
    public CSharpReadOnlyNullCheckingPatternViewModel(Lifetime lifetime, string name, string patternText, string example, bool canUseForAssertion, int priority)
    {
      Name = name;
      PatternText = patternText;
      Example = example;
      CanUseForAssertion = canUseForAssertion;
      Priority = new Property<int>(lifetime, "Priority", priority);
    }

    public string Name { get; }
    public string PatternText { get; }
    public string Example { get; }
    public bool CanUseForAssertion { get; }
    public IProperty<int> Priority { get; }
  }
}
