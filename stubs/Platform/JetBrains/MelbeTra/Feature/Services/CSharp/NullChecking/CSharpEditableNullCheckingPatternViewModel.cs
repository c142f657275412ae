// Stand-in for the vendor platform's CSharpEditableNullCheckingPatternViewModel: a pattern of a C#
// null check that the user writes: its text, the example made from it and its validation.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.NullChecking
{
  public class CSharpEditableNullCheckingPatternViewModel : ICSharpNullCheckingPatternViewModel
  {
    public CSharpEditableNullCheckingPatternViewModel(Lifetime lifetime, string name, int priority)
    {
      Name = name;
      Priority = new Property<int>(lifetime, "Priority", priority);
      PatternText = new Property<string>(lifetime, "PatternText", string.Empty);
      Example = new Property<string>(lifetime, "Example", string.Empty);
      CanUseForAssertion = new Property<bool>(lifetime, "CanUseForAssertion");
      ValidationResult = new Property<CSharpNullCheckingPatternValidationResult>(lifetime, "ValidationResult", new CSharpNullCheckingPatternValidationResult(true, string.Empty));
    }

    public string Name { get; }
    public IProperty<int> Priority { get; }
    public IProperty<string> PatternText { get; }
    public IProperty<string> Example { get; }
    public IProperty<bool> CanUseForAssertion { get; }
    public IProperty<CSharpNullCheckingPatternValidationResult> ValidationResult { get; }
  }
}
