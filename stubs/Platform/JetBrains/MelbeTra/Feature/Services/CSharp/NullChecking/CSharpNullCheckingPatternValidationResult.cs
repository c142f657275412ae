// Stand-in for the vendor platform's result of the validation of a null check's pattern: whether the
// pattern is valid, else why not.
namespace JetBrains.MelbeTra.Feature.Services.CSharp.NullChecking
{
  public class CSharpNullCheckingPatternValidationResult
  {
    public CSharpNullCheckingPatternValidationResult(bool isValid, string message)
    {
      IsValid = isValid;
      Message = message;
    }

    public bool IsValid { get; }
    public string Message { get; }
  }
}
