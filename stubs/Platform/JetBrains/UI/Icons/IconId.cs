// Stand-in for the vendor platform's IconId: names an icon of the IDE's icon packs; icons with the
// same name are the same icon.
namespace JetBrains.UI.Icons
{
  public class IconId
  {
    public IconId(string name) { Name = name; }

    public string Name { get; }

    public override bool Equals(object obj) => obj is IconId other && other.GetType() == GetType() && other.Name == Name;
    public override int GetHashCode() => Name.GetHashCode();
    public override string ToString() => Name;
  }
}
