// Stand-in for the vendor platform's IconThemeAspect: one aspect of an icon theme (a family of
// images), by name, weight and variant.
namespace JetBrains.Application.Icons
{
  public class IconThemeAspect
  {
    public IconThemeAspect(string name, double weight, string variant)
    {
      Name = name;
      Weight = weight;
      Variant = variant;
    }

    public string Name { get; }
    public double Weight { get; }
    public string Variant { get; }
    public override string ToString() => $"{Name}:{Variant}";
  }
}
