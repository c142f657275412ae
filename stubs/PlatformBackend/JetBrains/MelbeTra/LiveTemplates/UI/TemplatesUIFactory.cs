// Stand-in for the vendor platform's TemplatesUIFactory: the IDE's controls that show templates on the
// options pages: a template as its shortcut and description.
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.LiveTemplates.UI
{
  [ShellComponent]
  public class TemplatesUIFactory
  {
    public BeControl CreateTemplateControl(Template template) =>
      new BeLabel(string.IsNullOrEmpty(template.Description) ? template.Shortcut : template.Shortcut + " — " + template.Description, false);
  }
}
