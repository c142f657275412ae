// Stand-in for the vendor platform's BeInvalidValuePropagation: which of a control's failed rules it
// shows.
namespace JetBrains.IDE.UI.Extensions.Validation
{
  public enum BeInvalidValuePropagation
  {
    /// <summary>The first rule whose state is not OK.</summary>
    FirstValidationStateWhichIsNotOkOrAlwaysFirst
  }
}
