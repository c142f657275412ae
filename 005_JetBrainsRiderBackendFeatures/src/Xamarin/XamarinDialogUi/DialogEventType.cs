/*
 * Navigation events a dialog page receives: a next or a back button click.
 */
namespace JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi
{
  public enum DialogEventType
  {
    NextButtonCkicked,
    BackButtonClicked
  }
}
