/*
 * Result of a scaffolding dialog; the one-argument constructor leaves ItemName null and is used by
 * the close callback in ScaffoldingDialogWithData.
 */
namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs
{
  public class ScaffoldingDialogResult
  {
    public readonly bool IsOkButton;
    public readonly string ItemName;

    public ScaffoldingDialogResult(bool isOkButton, string itemName)
    {
      IsOkButton = isOkButton;
      ItemName = itemName;
    }

    public ScaffoldingDialogResult(bool isOkButton)
    {
      IsOkButton = isOkButton;
    }
  }
}
