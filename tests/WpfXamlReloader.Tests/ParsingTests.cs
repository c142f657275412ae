/*
 * Builds small XAML trees inline and checks what the parser derives from them: element keys from
 * XamlSourceIndex, value kinds from XamlPropertyValue.Parse, and resource keys from
 * XamlResourceKey. Namespace prefixes inside markup are resolved against the element the text sits
 * on.
 */
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using Xunit;

namespace WpfXamlReloader.Tests;

/// <summary>
/// Parsing gives every element a key that stays the same between two versions of a document, and
/// every attribute value a kind that decides how a change to it is applied.
/// </summary>
public class ParsingTests
{
  private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
  private const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

  [Fact]
  public void ElementsAreKeyedByNameOrByTypeAndPosition()
  {
    // With $$, single braces stay literal and only {{...}} interpolates.
    var root = XElement.Parse($$"""
      <Window xmlns="{{Presentation}}" xmlns:x="{{Xaml}}" x:Class="App.MainWindow">
        <Grid>
          <Button/>
          <TextBlock/>
          <Button x:Name="Ok"><TextBlock/></Button>
          <Button/>
        </Grid>
      </Window>
      """);

    var index = XamlSourceIndex.Build(root, ElementKeyResolver.Instance);

    // The root is keyed by the class name from x:Class without its namespace, and an unnamed
    // element by its type and its index among unnamed siblings of that type. The named Ok button
    // takes no index, so the last Button is [1], and elements below it are keyed from its name.
    var keys = root.DescendantsAndSelf().Select(e => index.GetKey(e).Value).ToArray();
    Assert.Equal(["MainWindow[0]", "MainWindow[0]/Grid[0]", "MainWindow[0]/Grid[0]/Button[0]", "MainWindow[0]/Grid[0]/TextBlock[0]",
      "Ok", "Ok/TextBlock[0]", "MainWindow[0]/Grid[0]/Button[1]"], keys);
  }

  [Fact]
  public void AttributeValuesAreParsedByTheirMarkup()
  {
    // With $$$, markup-extension braces and nested {{}} stay literal text.
    var element = XElement.Parse($$$"""
      <Button xmlns="{{{Presentation}}}" xmlns:x="{{{Xaml}}}" xmlns:sys="clr-namespace:System;assembly=mscorlib"
              Width="12" Content="{}{literal}" Tag="{x:Null}" Foreground="{DynamicResource {x:Static SystemColors.WindowBrushKey}}"
              Style="{StaticResource {x:Type sys:String}}" Background="{StaticResource Accent}"
              ToolTip="{Binding Hint, Converter={StaticResource Upper}}" Cursor="{x:Static Cursors.Hand}"/>
      """);
    XamlPropertyValue Parse(string name) => XamlPropertyValue.Parse(element.Attribute(name)!, element);

    Assert.Equal("12", Assert.IsType<LiteralAttr>(Parse("Width")).Text);
    // The {} escape keeps the value a literal, escape included.
    Assert.Equal("{}{literal}", Assert.IsType<LiteralAttr>(Parse("Content")).Text);
    Assert.IsType<NullAttr>(Parse("Tag"));
    // SystemColors has no prefix, so the x:Static member is taken in the default presentation
    // namespace.
    Assert.Equal(new StaticMemberKey("SystemColors", Presentation, "WindowBrushKey"), Assert.IsType<ResourceReferenceAttr>(Parse("Foreground")).ResourceKey);
    Assert.Equal(new TypeKey("String", "clr-namespace:System;assembly=mscorlib"), Assert.IsType<ResourceReferenceAttr>(Parse("Style")).ResourceKey);
    Assert.Equal(new SimpleKey("Accent"), Assert.IsType<ResourceReferenceAttr>(Parse("Background")).ResourceKey);
    // A binding is its own kind, flagged when it holds a StaticResource inside.
    Assert.True(Assert.IsType<BindingAttr>(Parse("ToolTip")).HasStaticResource);
    // x:Static used directly, outside a resource reference, is a general markup extension.
    Assert.IsType<MarkupExtensionAttr>(Parse("Cursor"));
  }

  [Fact]
  public void ResourceKeysResolvePrefixesWhereTheyAreUsed()
  {
    // y is bound to the XAML namespace as well, so extensions are recognised by namespace rather
    // than by prefix.
    var element = XElement.Parse($$"""<Border xmlns="{{Presentation}}" xmlns:x="{{Xaml}}" xmlns:y="{{Xaml}}" xmlns:v="clr-namespace:App.Views"/>""");

    // Text that is only whitespace gives no key.
    Assert.Null(XamlResourceKey.Parse("  ", element));
    Assert.Equal(new TypeKey("Gauge", "clr-namespace:App.Views"), XamlResourceKey.Parse("{y:Type v:Gauge}", element));
    // An unbound prefix gives no key rather than a guessed namespace.
    Assert.Null(XamlResourceKey.Parse("{x:Type missing:Gauge}", element));
    // An x:Static with no Type.Member dot gives no key.
    Assert.Null(XamlResourceKey.Parse("{x:Static NoMember}", element));
    // Extensions outside the XAML namespace and malformed markup stay literal keys.
    Assert.Equal(new SimpleKey("{v:Type Gauge}"), XamlResourceKey.Parse("{v:Type Gauge}", element));
    Assert.Equal(new SimpleKey("{x:Type"), XamlResourceKey.Parse("{x:Type", element));
  }

  [Fact]
  public void AStyleWithoutKeyIsKeyedByItsBracedTargetType()
  {
    var style = XElement.Parse($$"""<Style xmlns="{{Presentation}}" xmlns:x="{{Xaml}}" TargetType="{x:Type Button}"/>""");

    // Without x:Key, the key comes from TargetType, with Button taken in the default namespace.
    Assert.Equal(new TypeKey("Button", Presentation), XamlResourceKey.ParseStyleResourceKey(style));
  }
}
