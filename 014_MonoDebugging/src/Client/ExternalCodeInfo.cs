namespace Mono.Debugging.Client
{
  /// <summary>Whether code is the user's own (for "just my code") or a library's.</summary>
  public enum ExternalCodeInfo
  {
    /// <summary>Nothing tells; another source of the answer is to be asked.</summary>
    Unsure,
    UserCode,
    ExternalCode,
    /// <summary>The name the newer callers give external code.</summary>
    Excluded = ExternalCode,
    /// <summary>The name the stepper gives the answer of no external code (the providers' Unsure).</summary>
    None = Unsure,
  }
}
