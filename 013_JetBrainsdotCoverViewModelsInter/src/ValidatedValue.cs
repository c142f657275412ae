/*
 * Extends ObservableValue with a validation error that raises PropertyChanged for
 * "ValidationError" only when it changes. IsValid is true exactly when the error is None.
 */
namespace JetBrains.dotCover.ViewModels.Interface
{
  public class ValidatedValue<T> : ObservableValue<T>
  {
    private DotCoverValidationError validationError;

    public DotCoverValidationError ValidationError
    {
      get
      {
        return this.validationError;
      }
      set
      {
        if (this.validationError == value)
          return;
        this.validationError = value;
        this.OnPropertyChanged("ValidationError");
      }
    }

    public bool IsValid()
    {
      return this.ValidationError == DotCoverValidationError.None;
    }

    /// <summary>
    /// Goes through the setter, so clearing an existing error also notifies listeners.
    /// </summary>
    public void ResetValidationError()
    {
      this.ValidationError = DotCoverValidationError.None;
    }
  }
}
