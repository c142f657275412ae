/*
 * Rewrites event attributes in a XAML tree into LateBoundEventHandler markup that binds handlers
 * to a given owner at load time. For declares the extension's namespace on the root, reusing an
 * existing declaration, and registers the owner for a token. Rebind and RebindSetter then replace
 * an event attribute or a setter's Handler with markup naming the event, handler, token and, where
 * needed, owner type.
 */
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Utils.Events
{
  internal class LateBoundEventHandlerWriter
  {
    private readonly string myPrefix;
    private readonly int myToken;

    private LateBoundEventHandlerWriter(string prefix, int token)
    {
      myPrefix = prefix;
      myToken = token;
    }

    public static LateBoundEventHandlerWriter For(XElement root, object handlerOwner) =>
      new(EnsureNamespace(root), LateBoundEventHandlerOwnerRegistry.Register(handlerOwner));

    public void Rebind(XElement element, XAttribute eventAttribute, XamlEvent evt)
    {
      // Removing the attribute first means SetAttributeValue adds the new attribute at the end of
      // the element's attribute list.
      eventAttribute.Remove();
      // Only dotted names such as Button.Click carry an owner type. For a plain name, the
      // extension looks the event up on the target.
      var ownerType = eventAttribute.Name.IsDottedName() ? evt.OwnerType : null;
      element.SetAttributeValue(eventAttribute.Name, BuildMarkup(evt.Name, evt.HandlerName, ownerType));
    }

    public void RebindSetter(XElement setter, XamlEvent setterEvt) =>
      setter.SetAttributeValue("Handler", BuildMarkup(setterEvt.Name, setterEvt.HandlerName, setterEvt.OwnerType));

    /// <summary>
    /// With prefix hrEvt, token 3 and no owner, this yields {hrEvt:LateBoundEventHandler
    /// Event=Click, Handler=OnClick, Owner=3}. With an owner, EventOwnerType and a quoted
    /// EventOwnerNamespace are appended before the closing brace.
    /// </summary>
    private string BuildMarkup(string eventName, string handlerName, [CanBeNull] XamlTypeRef owner) =>
      "{" + myPrefix + ":" + LateBoundEventHandlerExtension.MarkupName +
      $" Event={eventName}, Handler={handlerName}, " + string.Format("{0}={1}", nameof(LateBoundEventHandlerExtension.Owner), myToken) +
      (owner == null ? "" :
        ", EventOwnerType=" + owner.Name + ", " +
        $"{nameof(LateBoundEventHandlerExtension.EventOwnerNamespace)}='{owner.Namespace}'") +
      "}";

    private static string EnsureNamespace(XElement root)
    {
      var extensionType = typeof(LateBoundEventHandlerExtension);
      var xamlNamespace = new XamlNamespace(extensionType.Namespace, extensionType.Assembly.GetName().Name);
      var namespaceValue = xamlNamespace.ToString();
      // If the root already declares this namespace, its prefix is reused instead of adding a
      // second declaration.
      var existing = root.Attributes().FirstOrDefault(a => a.IsNamespaceDeclaration && a.Value == namespaceValue);
      if (existing != null)
        return existing.Name.LocalName;

      var prefix = PickFreePrefix(root);
      root.SetAttributeValue(XNamespace.Xmlns + prefix, namespaceValue);
      return prefix;
    }

    private static string PickFreePrefix(XElement root)
    {
      var used = root.Attributes().Where(a => a.IsNamespaceDeclaration)
        .Select(a => a.Name.LocalName).ToHashSet();

      // Only declarations on the root are checked. If hrEvt and hrEvt1 are taken, the loop tries
      // hrEvt1, then hrEvt2, and returns hrEvt2.
      var candidate = "hrEvt";
      var index = 1;
      while (used.Contains(candidate))
        candidate = "hrEvt" + (index++);

      return candidate;
    }
  }
}
