using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using Xunit;

namespace WpfXamlReloader.Tests;

/// <summary>
/// Comparison finds what changed between the markup the live tree was built from and the new
/// markup, element by element under the keys parsing gave them.
/// </summary>
public class ComparisonTests
{
  private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
  private const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

  [Fact]
  public void EditsOfElementsPropertiesEventsNamesAndChildrenAreFound()
  {
    var prev = Model("""<StackPanel Margin="4"><Button Click="OnOk" Content="Ok"/><TextBlock/></StackPanel>""");
    var next = Model("""<StackPanel Margin="8"><Button x:Name="Ok" Click="OnAccept" Content="Ok"/><CheckBox/></StackPanel>""");

    var diff = XamlDiff.Create(prev, next);

    var panel = Assert.Single(diff.EditsByKind[EditKind.Update], e => e.Key.Value == "StackPanel[0]");
    var margin = Assert.Single(panel.PropertyEdits);
    Assert.Equal(("Margin", EditKind.Update, "8"), (margin.Name, margin.Kind, ((LiteralAttr)margin.NewValue).Text));
    // Naming an element changes its key, so the unnamed button goes and the named one comes.
    Assert.Equal([("StackPanel[0]/Button[0]", EditKind.Delete), ("StackPanel[0]/TextBlock[0]", EditKind.Delete), ("Ok", EditKind.Insert),
      ("StackPanel[0]/CheckBox[0]", EditKind.Insert)], panel.ChildEdits.Select(c => (c.Key.Value, c.Kind)));
    Assert.Equal(["StackPanel[0]/Button[0]", "StackPanel[0]/TextBlock[0]"], diff.EditsByKind[EditKind.Delete].Select(e => e.Key.Value));
    var inserted = diff.EditsByKind[EditKind.Insert].ToDictionary(e => e.Key.Value);
    Assert.Equal(["Ok", "StackPanel[0]/CheckBox[0]"], inserted.Keys.Order());
    Assert.Equal(new NameEdit(EditKind.Insert, null, "Ok"), inserted["Ok"].NameEdit);
    Assert.Equal(("Click", EditKind.Insert, "OnAccept"), inserted["Ok"].EventEdits.Select(e => (e.EventName, e.Kind, e.NewHandlerName)).Single());
  }

  [Fact]
  public void KeptElementsGiveEditsOnlyForWhatChanged()
  {
    const string unchanged = """<Grid><Button x:Name="A" Click="OnA" Width="1"/><Button x:Name="B"/></Grid>""";
    Assert.Empty(XamlDiff.Create(Model(unchanged), Model(unchanged)).Edits);

    var prev = Model("""<Grid><Button x:Name="A" Click="OnA" Width="1"/><Button x:Name="B"/></Grid>""");
    var next = Model("""<Grid><Button x:Name="B"/><Label x:Name="A" Width="1"/></Grid>""");
    var diff = XamlDiff.Create(prev, next).Edits.ToDictionary(e => e.Key.Value);

    // A kept name with another type is rebuilt: what it has now is inserted, its old handler is not
    // compared.
    var replaced = diff["A"];
    Assert.Equal(EditKind.Replace, replaced.Kind);
    Assert.Equal([("Width", EditKind.Insert)], replaced.PropertyEdits.Select(p => (p.Name, p.Kind)));
    Assert.Empty(replaced.EventEdits);
    Assert.Null(replaced.NameEdit);

    // Swapped children are moves: out at the old index, in at the new one.
    Assert.Equal([("A", 0, EditKind.Delete), ("A", 1, EditKind.Insert), ("B", 1, EditKind.Delete), ("B", 0, EditKind.Insert)],
      diff["Grid[0]"].ChildEdits.Select(c => (c.Key.Value, c.Index, c.Kind)));
    Assert.DoesNotContain("B", diff.Keys);
  }

  [Fact]
  public void AnotherRootTypeIsRefused()
  {
    Assert.Throws<InvalidOperationException>(() => XamlDiff.Create(Model("<Grid/>"), Model("<StackPanel/>")));
  }

  /// <summary>
  /// The model of a document as parsing makes it, for markup without property elements; the
  /// attributes named like an event (starting with "Click") are its events, since telling events
  /// apart needs WPF's type information, which Linux does not have.
  /// </summary>
  private static XamlModel Model(string markup)
  {
    var root = XElement.Parse(markup.Replace("<Grid", Namespaces("Grid")).Replace("<StackPanel", Namespaces("StackPanel")));
    var index = XamlSourceIndex.Build(root, ElementKeyResolver.Instance);
    var elements = root.DescendantsAndSelf().Select(e => Element(e, index)).ToDictionary(e => e.Key);
    return new XamlModel(elements[index.GetKey(root)], elements, []);
  }

  private static string Namespaces(string rootName) =>
    $"""<{rootName} xmlns="{Presentation}" xmlns:x="{Xaml}" """;

  private static XamlElement Element(XElement element, XamlSourceIndex index)
  {
    var attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != Xaml).ToArray();
    var type = XamlTypeRef.Parse(element.Name);
    return new XamlElement(
      index.GetKey(element),
      element.Parent is { } parent ? index.GetKey(parent) : ElementKey.Empty,
      type,
      element.Attribute(XName.Get("Name", Xaml))?.Value,
      element.Elements().Select(c => new XamlChild(index.GetKey(c), null, c)).ToArray(),
      attributes.Where(a => !a.Name.LocalName.StartsWith("Click"))
        .Select(a => new XamlProperty(a.Name.LocalName, XamlPropertyValue.Parse(a, element), null, XamlPropertyKind.Regular, false, a)).ToArray(),
      attributes.Where(a => a.Name.LocalName.StartsWith("Click")).Select(a => new XamlEvent(a.Name.LocalName, a.Value, type, a)).ToArray(),
      [],
      false,
      element);
  }
}
