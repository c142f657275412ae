/*
 * Turns a list of option descriptors into one boolean property for each known Razor page option,
 * seeded from each descriptor's current selection.
 */
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions
{
  public class RazorPageOptionsModel
  {
    public IProperty<bool> GeneratePageModelClass { get; }
    public IProperty<bool> CreateAsPartialView { get; }
    public IProperty<bool> ReferenceScriptLibraries { get; }
    

    public RazorPageOptionsModel(params RazorPageOptionModel[] options)
    {
      // An option that is not passed leaves its property null, and an empty list leaves all three
      // null. A repeated option replaces the earlier property, so the last one wins.
      foreach (var option in options)
      {
        switch (option.Option)
        {
          case RazorPageOption.GeneratePageModelClass:
            // The bool is copied once here, so later changes to option.IsSelected are not
            // followed.
            GeneratePageModelClass = new Property<bool>(nameof(GeneratePageModelClass), option.IsSelected.Value);
            break;

          case RazorPageOption.CreateAsPartialView:
            CreateAsPartialView = new Property<bool>(nameof(CreateAsPartialView), option.IsSelected.Value);
            break;

          case RazorPageOption.ReferenceScriptLibraries:
            ReferenceScriptLibraries = new Property<bool>(nameof(ReferenceScriptLibraries), option.IsSelected.Value);
            break;
        }
      }
    }
  }
}
