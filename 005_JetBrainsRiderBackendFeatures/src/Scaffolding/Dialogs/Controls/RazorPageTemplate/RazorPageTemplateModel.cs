using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageTemplate
{
  public class RazorPageTemplateModel
  {
    public IProperty<AspNetCodeGenerator.Command.RazorPage.RazorPageTemplate> Template { get; }

    /// <summary>
    /// Defaults to the Create template, the first that works with a model class.
    /// </summary>
    public RazorPageTemplateModel(AspNetCodeGenerator.Command.RazorPage.RazorPageTemplate template = AspNetCodeGenerator.Command.RazorPage.RazorPageTemplate.Create)
    {
      Template = new Property<AspNetCodeGenerator.Command.RazorPage.RazorPageTemplate>(nameof(Template), template);
    }
  }
}
