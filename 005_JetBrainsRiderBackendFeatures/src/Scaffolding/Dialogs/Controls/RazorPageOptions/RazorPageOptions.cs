namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions
{
  /// <summary>
  /// The page options the dialogs offer; generating a page model class starts selected.
  /// </summary>
  public static class RazorPageOptions
  {
    public static RazorPageOptionModel GeneratePageModelClassOption(bool isSelected = true) =>
      new RazorPageOptionModel(RazorPageOption.GeneratePageModelClass, isSelected);

    public static RazorPageOptionModel CreateAsPartialViews(bool isSelected) =>
      new RazorPageOptionModel(RazorPageOption.CreateAsPartialView, isSelected);

    public static RazorPageOptionModel ReferenceScriptLibraries(bool isSelected) =>
      new RazorPageOptionModel(RazorPageOption.ReferenceScriptLibraries, isSelected);
  }
}
