// Stand-in for the vendor platform's TemplateField: a variable of a template: its name, expression and the order it is filled in.
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates
{
  public class TemplateField
  {
    public TemplateField(string name, IHotspotExpression expression, int editSequence)
    {
      Name = name;
      Expression = expression;
      EditSequence = editSequence;
    }

    public string Name { get; }
    public IHotspotExpression Expression { get; }
    public int EditSequence { get; }
  }
}
