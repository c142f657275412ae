/*
 * Runs transformations over an XDocument in place through XamlPreprocessor.Preprocess, which takes
 * any number of them in the given order. The tests compare markup before and after.
 * StaticToDynamicConverter handles both attribute and element syntax but leaves BasedOn and
 * bindings alone, and every transformation refuses a document without a root.
 */
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Preprocessing;
using LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;
using Xunit;

namespace WpfXamlReloader.Tests;

/// <summary>
/// The new markup is rewritten before it is parsed or loaded: static resource references become
/// dynamic so already loaded objects follow later changes, and the code-behind class is dropped.
/// </summary>
public class PreprocessingTests
{
  private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
  private const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

  [Fact]
  public void StaticResourcesBecomeDynamicAndTheClassIsRemoved()
  {
    var document = XDocument.Parse($$"""
      <UserControl xmlns="{{Presentation}}" xmlns:x="{{Xaml}}" x:Class="App.Views.Main">
        <Border Background="{StaticResource Accent}" Tag="{StaticResource}">
          <Border.BorderBrush><StaticResource ResourceKey="Frame"/></Border.BorderBrush>
        </Border>
      </UserControl>
      """);

    // Both transformations run in one pass, in the order given.
    new XamlPreprocessor().Preprocess(document, new XClassRemover(), new StaticToDynamicConverter());

    var border = document.Root!.Element(XName.Get("Border", Presentation))!;
    Assert.Null(document.Root.Attribute(XName.Get("Class", Xaml)));
    Assert.Equal("{DynamicResource Accent}", border.Attribute("Background")!.Value);
    // A reference without a key is still converted.
    Assert.Equal("{DynamicResource}", border.Attribute("Tag")!.Value);
    // Element syntax is rewritten too: the StaticResource element becomes a DynamicResource
    // element.
    Assert.NotNull(border.Descendants(XName.Get("DynamicResource", Presentation)).SingleOrDefault());
  }

  [Fact]
  public void BasedOnAndBindingsKeepTheirStaticResources()
  {
    var document = XDocument.Parse($$$"""
      <ResourceDictionary xmlns="{{{Presentation}}}">
        <Style BasedOn="{StaticResource Base}"/>
        <Style>
          <Style.BasedOn><StaticResource ResourceKey="Base"/></Style.BasedOn>
        </Style>
        <TextBlock Text="{Binding Name, Converter={StaticResource Upper}}"/>
        <TextBlock>
          <TextBlock.Text>
            <Binding Path="Name" Converter="{StaticResource Upper}"/>
          </TextBlock.Text>
        </TextBlock>
      </ResourceDictionary>
      """);
    // The whole document text is kept, so any change at all, even to formatting, would show.
    var before = document.ToString();

    new XamlPreprocessor().Preprocess(document, new StaticToDynamicConverter());

    // BasedOn and binding converters must stay static, so the text is unchanged.
    Assert.Equal(before, document.ToString());
  }

  [Fact]
  public void ADocumentWithoutRootIsRefused()
  {
    // Both transformations fail the same way on a document with no root element.
    Assert.Throws<InvalidOperationException>(() => new XamlPreprocessor().Preprocess(new XDocument(), new StaticToDynamicConverter()));
    Assert.Throws<InvalidOperationException>(() => new XamlPreprocessor().Preprocess(new XDocument(), new XClassRemover()));
  }
}
