// Stand-in for the vendor platform's IconId: names an icon of the IDE's icon packs; icons with the
// same name are the same icon. Kinds of icon that carry their own data derive from it without a
// name and compare as objects.
namespace JetBrains.UI.Icons
{
  public class IconId
  {
    protected IconId() { }

    public IconId(string name) { Name = name; }

    public string Name { get; }

    public override bool Equals(object obj) =>
      Name == null ? ReferenceEquals(this, obj) : obj is IconId other && other.GetType() == GetType() && other.Name == Name;

    public override int GetHashCode() => Name?.GetHashCode() ?? System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public override string ToString() => Name ?? GetType().Name;
  }
}
