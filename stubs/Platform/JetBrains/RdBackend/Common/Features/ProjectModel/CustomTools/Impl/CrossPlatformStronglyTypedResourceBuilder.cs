// Stand-in for the vendor platform's CrossPlatformStronglyTypedResourceBuilder: the code model of a
// strongly typed class of a resource file's entries: a class of the name with its resource manager
// (made on first use from the resources' name and the class's assembly), the culture it looks up
// in, and one property a resource, which reads it (a string as a string, any other value as its type).
// An entry whose name is no identifier of the language, or the name of a member of the class, gets no
// property and is told back.
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools.Impl
{
  /// <summary>
  /// Builds with CodeDom a compile unit: a namespace (the global one when null) that imports System
  /// and holds one class, public or internal as asked, like its static properties, with an internal
  /// constructor. The ResourceManager property creates its manager only while the static field is
  /// still null. Skipped keys come back through unmatchable as their ToString text. A null value
  /// gives a property typed object. The GeneratedCode attribute carries fixed tool and version
  /// strings.
  /// </summary>
  public static class CrossPlatformStronglyTypedResourceBuilder
  {
    public static CodeCompileUnit Create(IDictionary<object, object> resourceList, string baseName, string generatedCodeNamespace,
      string resourcesNamespace, CodeDomProvider codeProvider, bool internalClass, out string[] unmatchable)
    {
      var access = internalClass ? MemberAttributes.Assembly : MemberAttributes.Public;
      var type = new CodeTypeDeclaration(baseName) { TypeAttributes = internalClass ? System.Reflection.TypeAttributes.NotPublic : System.Reflection.TypeAttributes.Public };
      type.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(GeneratedCodeAttribute)),
        new CodeAttributeArgument(new CodePrimitiveExpression("System.Resources.Tools.StronglyTypedResourceBuilder")),
        new CodeAttributeArgument(new CodePrimitiveExpression("17.0.0.0"))));
      type.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(System.Diagnostics.DebuggerNonUserCodeAttribute))));
      type.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))));
      type.Members.Add(new CodeMemberField(typeof(ResourceManager), "resourceMan") { Attributes = MemberAttributes.Private | MemberAttributes.Static });
      type.Members.Add(new CodeMemberField(typeof(CultureInfo), "resourceCulture") { Attributes = MemberAttributes.Private | MemberAttributes.Static });
      type.Members.Add(new CodeConstructor { Attributes = MemberAttributes.Assembly });

      var manager = new CodeFieldReferenceExpression(null, "resourceMan");
      var culture = new CodeFieldReferenceExpression(null, "resourceCulture");
      var resourceManager = new CodeMemberProperty { Name = "ResourceManager", Type = new CodeTypeReference(typeof(ResourceManager)), Attributes = access | MemberAttributes.Static, HasSet = false };
      var manifestName = string.IsNullOrEmpty(resourcesNamespace) ? baseName : resourcesNamespace + "." + baseName;
      resourceManager.GetStatements.Add(new CodeConditionStatement(
        new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(object)), "ReferenceEquals", manager, new CodePrimitiveExpression(null)),
        new CodeVariableDeclarationStatement(typeof(ResourceManager), "temp", new CodeObjectCreateExpression(typeof(ResourceManager),
          new CodePrimitiveExpression(manifestName), new CodePropertyReferenceExpression(new CodeTypeOfExpression(baseName), "Assembly"))),
        new CodeAssignStatement(manager, new CodeVariableReferenceExpression("temp"))));
      resourceManager.GetStatements.Add(new CodeMethodReturnStatement(manager));
      type.Members.Add(resourceManager);
      var cultureProperty = new CodeMemberProperty { Name = "Culture", Type = new CodeTypeReference(typeof(CultureInfo)), Attributes = access | MemberAttributes.Static };
      cultureProperty.GetStatements.Add(new CodeMethodReturnStatement(culture));
      cultureProperty.SetStatements.Add(new CodeAssignStatement(culture, new CodePropertySetValueReferenceExpression()));
      type.Members.Add(cultureProperty);

      var skipped = new List<string>();
      foreach (var (key, value) in resourceList)
      {
        var name = key as string;
        if (name == null || !codeProvider.IsValidIdentifier(name) || name == "ResourceManager" || name == "Culture" || name == baseName)
        {
          skipped.Add(key?.ToString());
          continue;
        }
        var isString = value is string;
        var property = new CodeMemberProperty { Name = name, Type = new CodeTypeReference(isString ? typeof(string) : value?.GetType() ?? typeof(object)), Attributes = access | MemberAttributes.Static, HasSet = false };
        var read = new CodeMethodInvokeExpression(new CodePropertyReferenceExpression(null, "ResourceManager"), isString ? "GetString" : "GetObject",
          new CodePrimitiveExpression(name), culture);
        property.GetStatements.Add(new CodeMethodReturnStatement(isString ? read : new CodeCastExpression(property.Type, read)));
        type.Members.Add(property);
      }
      unmatchable = skipped.ToArray();

      var ns = new CodeNamespace(generatedCodeNamespace ?? "");
      ns.Imports.Add(new CodeNamespaceImport("System"));
      ns.Types.Add(type);
      var unit = new CodeCompileUnit();
      unit.Namespaces.Add(ns);
      return unit;
    }
  }
}
