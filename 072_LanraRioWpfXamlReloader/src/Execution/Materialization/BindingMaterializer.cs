/*
 * Builds a binding object from binding markup and sets aside resource references that cannot be
 * resolved here. Every overload reduces to a node list, which is copied node by node into a new
 * list. Two stacks, one of object types and one of members, track the reader's position. A
 * StaticResource or DynamicResource that is the Converter of a Binding or MultiBinding, or the
 * Source of a Binding, is left out of the copy and kept only as its resource key. The binding is
 * built from the remaining nodes and returned with the captured keys.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Xaml;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Helpers;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Execution.Materialization;

internal static class BindingMaterializer {
  public static BindingInfo MaterializeBinding(string rawMarkup, XElement ownerElement) {
    return MaterializeBinding(MarkupHostBuilder.BuildObjectNodes(rawMarkup, ownerElement));
  }

  public static BindingInfo MaterializeBinding(string rawMarkup, XmlnsDeclaration[] xmlns) {
    return MaterializeBinding(MarkupHostBuilder.BuildObjectNodes(rawMarkup, xmlns));
  }

  public static BindingInfo MaterializeBinding(XElement bindingElement) {
    return MaterializeBinding(bindingElement.ToXamlNodeList());
  }

  public static BindingInfo MaterializeBinding(string xaml) {
    return MaterializeBinding(XElement.Parse(xaml));
  }

  public static BindingInfo MaterializeBinding(System.Xaml.XamlNodeList sourceNodes) {
    var reader        = sourceNodes.GetReader();
    var schemaContext = reader.SchemaContext;
    var nodeList      = new System.Xaml.XamlNodeList(schemaContext);
    var writer        = nodeList.Writer;

    // GetObject pushes null, which keeps pushes matched with EndObject pops and never counts as a
    // Binding or MultiBinding owner.
    var objectTypes = new Stack<Type?>();
    var members = new Stack<XamlMember>();

    // These stay null when the markup names no resource for that member. A later capture for the
    // same member overwrites an earlier one.
    object? converter = null;
    object? source = null;

    while (reader.Read()) {
      if (reader.NodeType == XamlNodeType.StartObject
          && ShouldCaptureResourceKey(reader, objectTypes, members)) {
        // For {Binding Name, Converter={StaticResource NameConv}} the captured extension yields
        // the key NameConv, which becomes the converter value.
        var keyNodes = reader.CaptureObjectSubtree();
        var keyValue = MaterializeResourceKey(keyNodes);

        var currentMember = members.Peek();
        if (currentMember.Name == "Converter") {
          converter = keyValue;
        }
        else if (currentMember.Name == "Source") {
          source = keyValue;
        }

        // The continue skips WriteNode, so the resource extension never reaches the built binding
        // and only its key is returned beside it.
        continue;
      }

      switch (reader.NodeType) {
        case XamlNodeType.GetObject:
          objectTypes.Push(null);
          break;

        case XamlNodeType.StartObject:
          objectTypes.Push(reader.Type?.UnderlyingType);
          break;

        case XamlNodeType.EndObject:
          objectTypes.Pop();
          break;

        case XamlNodeType.StartMember:
          members.Push(reader.Member);
          break;

        case XamlNodeType.EndMember:
          members.Pop();
          break;
      }

      // Every other node, including the start and end nodes tracked above, is copied unchanged.
      writer.WriteNode(reader);
    }

    // The writer is closed so the list is complete before it is read back.
    writer.Close();

    // The root is taken as written, so the binding object itself comes back rather than a value
    // it would provide.
    var binding = nodeList.MaterializeRootObject<BindingBase>(skipProvideValueOnRoot: true)
                  ?? throw new InvalidOperationException("Failed to materialize binding object");

    return new BindingInfo(binding, converter, source);
  }

  private static bool ShouldCaptureResourceKey(
    System.Xaml.XamlReader reader,
    Stack<Type?>           objectTypes,
    Stack<XamlMember> members
  ) {
    var type = reader.Type?.UnderlyingType;
    if (type == null)
      return false;

    // We're only interested in static/dynamic resources.
    if (type != typeof(StaticResourceExtension) && type != typeof(DynamicResourceExtension))
      return false;

    // Check context: Are we inside a Binding.Converter or Binding.Source?
    if (members.Count == 0 || objectTypes.Count == 0)
      return false;

    var currentMember = members.Peek(); // e.g. Converter

    // The resource extension is not pushed yet, so the top entry is the object owning the member.
    var ownerType  = objectTypes.Peek();
    var memberName = currentMember.Name;

    // Converter is captured for Binding and MultiBinding owners, Source only for Binding. The same
    // extension under any other member or owner is copied as ordinary markup.
    var isConverter = memberName == "Converter"
                      && (ownerType == typeof(Binding) || ownerType == typeof(MultiBinding));
    var isSource = memberName == "Source"
                   && ownerType == typeof(Binding);

    return isConverter || isSource;
  }

  [CanBeNull]
  private static object? MaterializeResourceKey(XamlNodeList nodes) {
    // The extension is built without calling ProvideValue, so its key is read from it rather than
    // looked up.
    var markup = nodes.MaterializeRootObject<object>(true);

    // StaticResourceExtension / DynamicResourceExtension -> extract ResourceKey
    return markup switch {
      StaticResourceExtension sr   => sr.ResourceKey,
      DynamicResourceExtension dyn => dyn.ResourceKey,

      _ => null
    };
  }
}
