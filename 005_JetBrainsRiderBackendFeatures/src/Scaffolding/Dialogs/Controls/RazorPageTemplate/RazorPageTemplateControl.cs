using System.Collections.Generic;
using System.Reflection;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using Template = JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage.RazorPageTemplate;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageTemplate
{
  /// <summary>
  /// The choice of the page's template, each shown by its description; all templates unless the
  /// dialog gives the ones it offers.
  /// </summary>
  public class RazorPageTemplateControl : ScaffoldingControl
  {
    public BeComboBox TemplateComboBox { get; }

    public RazorPageTemplateControl(Lifetime lifetime, IProject project, RazorPageTemplateModel model)
      : this(lifetime, project, model, BeUtil.GetEnumValues<Template>())
    {
    }

    public RazorPageTemplateControl(Lifetime lifetime, IProject project, RazorPageTemplateModel model, IEnumerable<Template> templates)
      : base(lifetime, project)
    {
      TemplateComboBox = model.Template.GetBeComboBox(Lifetime, templates,
        new PresentComboItem<Template, string>((_, template, _) => GetDescription(template)));
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      grid.AddColumnElementToNewRow(TemplateComboBox.WithDescription(Strings.Template_Text, Lifetime));
    }

    /// <summary>
    /// The text of the template's resource, or its own description where it names none.
    /// </summary>
    private static string GetDescription(Template template)
    {
      var attribute = typeof(Template).GetField(template.ToString())?.GetCustomAttribute<LocalizedDescriptionAttribute>();
      if (attribute == null)
        return template.ToString();
      var resource = attribute.DescriptionResourceType?.GetProperty(attribute.DescriptionResourceName ?? "", BindingFlags.Public | BindingFlags.Static);
      return resource?.GetValue(null) as string ?? attribute.Description;
    }
  }
}
