namespace JetBrains.dotCover.ViewModels.Interface
{
  /// <summary>
  /// A view model of the coverage dialogs, as their views show it.
  /// </summary>
  public interface IDotCoverViewModel
  {
  }
}
