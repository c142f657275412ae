using JetBrains.MelbeTra.Intentions.CSharp.DisableWarning;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.DPA.Ide.Rider.Utils
{
  /// <summary>
  /// The suppression of the monitoring's issues in the code, by the code analysis' suppression
  /// attribute: its type as a declaration's solution knows it, the attribute of an issue's check and
  /// message, and adding it to a member's declaration.
  /// </summary>
  public static class SuppressMessageAttributeEx
  {
    public static ITypeElement FindSuppressMessageAttribute(this IClassMemberDeclaration declaration) =>
      declaration.GetProject()?.GetSolution().GetComponent<ISymbolCache>()
        .GetSymbolScope(LibrarySymbolScope.FULL, true)?.GetTypeElementByCLRName(DisableBySuppressMessageHelper.SuppressMessageAttributeFqn.FullName);

    /// <summary>[SuppressMessage(category, checkId, MessageId = messageId)], the message id only where there is one.</summary>
    public static IAttribute CreateSuppressAttribute(this CSharpElementFactory factory, ITypeElement attributeType, string checkId, string category, string messageId) =>
      factory.CreateAttribute(attributeType, new[] { category, checkId },
        string.IsNullOrEmpty(messageId) ? new (string, string)[0] : new[] { ("MessageId", messageId) });

    /// <summary>Adds the attribute after the declaration's other attributes.</summary>
    public static IAttribute AppendAttribute(this CSharpElementFactory factory, IClassMemberDeclaration declaration, IAttribute attribute) =>
      declaration.AddAttributeAfter(attribute, null);
  }
}
