/*
 * Classifies a XAML attribute's text as a literal, binding, resource reference, x:Null or other
 * markup extension, and defines the value records that result. XamlPropertyValue.Parse reads the
 * brace syntax, splits out the extension name and its argument, and picks the record to build. The
 * records here define equality by comparing their serialized source XML rather than their members.
 * The base record writes its own equality contract and ToString, and derived records override
 * PrintMembers to print a short form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Parsing
{
  internal record ResourceReferenceAttr(string RawMarkup, [CanBeNull] XamlResourceKey ResourceKey, XAttribute Source) : XamlPropertyValue
  {
    public virtual bool Equals(ResourceReferenceAttr? other)
    {
      if (other == null)
        return false;

      // XAttribute.ToString gives the name and quoted value, so RawMarkup and ResourceKey take no
      // part in equality.
      return Source.ToString() == other.Source.ToString();
    }

    public override int GetHashCode()
    {
      return Source.ToString().GetHashCode();
    }
  }
  
  internal record MarkupExtensionAttr(string RawMarkup, XAttribute Source) : XamlPropertyValue
  {
    public virtual bool Equals(MarkupExtensionAttr? other)
    {
      if (other == null)
        return false;

      return Source.ToString() == other.Source.ToString();
    }

    public override int GetHashCode()
    {
      return Source.ToString().GetHashCode();
    }
  }

  internal record TextContentAttr(string Text, XNode[] Source) : XamlPropertyValue
  {
    public virtual bool Equals(TextContentAttr? other)
    {
      if (other == null)
        return false;
      // Equality joins the unformatted text of every source node and compares the results; Text is
      // not compared.
      return string.Concat(Source.Select(n => n.ToString(SaveOptions.DisableFormatting)))
             == string.Concat(other.Source.Select(n => n.ToString(SaveOptions.DisableFormatting)));
    }

    public override int GetHashCode()
    {
      return Text.GetHashCode();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      builder.Append('"');
      // Long text is cut for display: a 100-character Text prints its first 60 characters followed
      // by "...".
      if (Text.Length <= 60)
        builder.Append(Text);
      else
        builder.Append(Text, 0, 60).Append("...");

      builder.Append('"');
      return true;
    }
  }
  
  
  internal record MixedContentAttr(string Text, XNode[] Source) : XamlPropertyValue
  {
    public virtual bool Equals(MixedContentAttr? other)
    {
      if (other == null)
        return false;
      return string.Concat(Source.Select(n => n.ToString(SaveOptions.DisableFormatting)))
             == string.Concat(other.Source.Select(n => n.ToString(SaveOptions.DisableFormatting)));
    }

    public override int GetHashCode()
    {
      return Text.GetHashCode();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      builder.Append('"');
      if (Text.Length <= 60)
        builder.Append(Text);
      else
        builder.Append(Text, 0, 60).Append("...");

      builder.Append('"');
      return true;
    }
  }


  internal record ElementProp(XamlTypeRef OwnerType, string PropertyName, XamlElementPropChild[] Children, XamlEventSetter[] EventSetters, XElement Source) : XamlPropertyValue
  {
    public virtual bool Equals(ElementProp? other)
    {
      if (other == null)
        return false;
      
      // The whole source element is compared as serialized without added indentation, so any
      // change to a child or attribute makes the values unequal.
      return Source.ToString(SaveOptions.DisableFormatting) == other.Source.ToString(SaveOptions.DisableFormatting);
    }

    public override int GetHashCode()
    {
      return Source.ToString(SaveOptions.DisableFormatting).GetHashCode();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
      // Prints only the qualified property, for example Grid.RowDefinitions, without children or
      // setters.
      builder.Append(OwnerType.Name).Append('.').Append(PropertyName);
      return true;
    }
  }

  public abstract record XamlPropertyValue
  {
    /// <summary>
    /// Equals below compares this contract, so values of different record types never compare
    /// equal.
    /// </summary>
    protected virtual Type EqualityContract => typeof(XamlPropertyValue);

    internal static XamlPropertyValue Parse(XAttribute attr, XElement element)
    {
      var markup = attr.Value;
      // Text shorter than two characters, text not opening with '{', and the "{}" escape prefix
      // (as in "{}{Hello}") all stay literal.
      if (markup.Length < 2 || markup[0] != '{' || markup[1] == '}')
        return new LiteralAttr(markup, attr);

      // The extension name ends at the first space or closing brace after the opening brace; if
      // neither occurs, the text is treated as a literal.
      var argStart = markup.IndexOfAny([' ', '}'], 1);
      if (argStart < 0)
        return new LiteralAttr(markup, attr);

      var typeName = markup.Substring(1, argStart - 1);
      // The argument is the span between the separator and the last character. For
      // "{StaticResource Foo}" (length 20), argStart is 15, so Substring(16, 3) gives "Foo".
      var argument = markup[argStart] == '}' ? "" : markup.Substring(argStart + 1, markup.Length - argStart - 2);

      // The x:Null check runs only for names that are neither bindings nor resource references,
      // before the generic fallback.
      return typeName switch
      {
        "Binding"
          or "MultiBinding"
          or "PriorityBinding"
          => new BindingAttr(markup, argument.Contains("{StaticResource"), attr),

        "StaticResource" or "DynamicResource"
          => new ResourceReferenceAttr(markup, XamlResourceKey.Parse(argument, element), attr),

        _ when IsXamlNull(typeName, element) => new NullAttr(attr),

        _ => new MarkupExtensionAttr(markup, attr)
      };
    }

    private static bool IsXamlNull(string typeName, XElement element)
    {
      var split = typeName.Split(':');
      // Only a two-part name whose local part is exactly "Null" qualifies, so "x:Null" passes and
      // a bare "Null" does not.
      if (split is not [var prefix, "Null"])
        return false;
      
      var ns = element.GetNamespaceOfPrefix(prefix);
      // The prefix is resolved in the element's scope. An undeclared prefix yields null and fails
      // the comparison.
      return ns?.NamespaceName == XamlNamespaces.Xaml2006Namespace;
    }

    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.Append(nameof(XamlPropertyValue));
      builder.Append(" { ");
      // The space is added only when an override printed members, giving for example
      // "XamlPropertyValue { Grid.Row }".
      if (PrintMembers(builder))
        builder.Append(' ');
      builder.Append('}');
      return builder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
      return false;
    }

    public override int GetHashCode()
    {
      // The hash depends only on the contract type, matching the base Equals.
      return EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
    }

    public virtual bool Equals(XamlPropertyValue? other)
    {
      return (object)this == other || other != null && EqualityContract == other.EqualityContract;
    }

    protected XamlPropertyValue(XamlPropertyValue original)
    {
    }

    protected XamlPropertyValue()
    {
    }
  }

  /// <summary>
  /// The resource key forms are a plain string, a type with its XML namespace, and a static member
  /// of such a type.
  /// </summary>
  internal record SimpleKey(string Key) : XamlResourceKey;
  
  internal record TypeKey(string TypeName, XNamespace Namespace) : XamlResourceKey;

  internal record StaticMemberKey(string TypeName, XNamespace Namespace, string MemberName) : XamlResourceKey;
}
