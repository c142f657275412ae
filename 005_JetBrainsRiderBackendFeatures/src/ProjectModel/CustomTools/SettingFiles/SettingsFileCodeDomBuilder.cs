  using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using JetBrains.Annotations;
using JetBrains.Util.Interop;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using StringUtil = JetBrains.Util.StringUtil;
using SystemString = System.String;

// MelbeTra disable MergeIntoPattern
// MelbeTra disable ConvertToLambdaExpressionWhenPossible
// MelbeTra disable InvertIf

namespace JetBrains.Rider.Backend.Features.ProjectModel.CustomTools.SettingFiles
{
    public static class SettingsFileCodeDomBuilder
    {
        public const string ToolName = "Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator";
        public const string ToolVersion = "15.9.0.0";

        // The format that VS generates is identical for VB and C#, but the templates are different enough that it's not
        // worth trying to generate the same code into one template
        [NotNull]
        public static CodeCompileUnit Build([NotNull] CodeDomProvider codeDomProvider,
                                            [NotNull] SettingsFileModel model,
                                            [NotNull] string generatedNamespace,
                                            [NotNull] string generatedQualifiedNamespace,
                                            [NotNull] string generatedTypeName, Visibility visibility,
                                            bool isPrimarySettingsFile)
        {
            var isVb = codeDomProvider is VBCodeProvider;
            var isVbPrimarySettingsFile = isVb && isPrimarySettingsFile;

            TypeAttributes typeVisibility;
            switch (visibility)
            {
                case Visibility.Public:
                    typeVisibility = TypeAttributes.Public;
                    break;
                case Visibility.Internal:
                    typeVisibility = TypeAttributes.NestedAssembly;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(visibility), visibility, null);
            }

            var generatedType = new CodeTypeDeclaration(generatedTypeName)
                                    {
                                        IsPartial = true,
                                        TypeAttributes = typeVisibility | TypeAttributes.Sealed
                                    };
            generatedType.BaseTypes.Add(CreateReference<ApplicationSettingsBase>());

            var compilerGeneratedAttribute =
                new CodeAttributeDeclaration(CreateReference<CompilerGeneratedAttribute>());
            generatedType.CustomAttributes.Add(compilerGeneratedAttribute);

            var generatedCodeAttribute = new CodeAttributeDeclaration(CreateReference<GeneratedCodeAttribute>(),
                                                                      new CodeAttributeArgument(
                                                                          new CodePrimitiveExpression(ToolName)),
                                                                      new CodeAttributeArgument(
                                                                          new CodePrimitiveExpression(ToolVersion)));
            generatedType.CustomAttributes.Add(generatedCodeAttribute);

            if (isVbPrimarySettingsFile)
            {
                var editorBrowsableAttribute = new CodeAttributeDeclaration(
                    CreateReference<EditorBrowsableAttribute>(),
                    new CodeAttributeArgument(new CodeFieldReferenceExpression(
                                                  new CodeTypeReferenceExpression(
                                                      CreateReference<EditorBrowsableState>()), "Advanced")));
                generatedType.CustomAttributes.Add(editorBrowsableAttribute);
            }

            // Generate the default instance, used to get the current settings
            AddDefaultInstance(generatedType, isVbPrimarySettingsFile);

            foreach (var setting in model.Settings)
                generatedType.Members.Add(CodeDomPropertyFromSettingInstance(setting));

            var ns = new CodeNamespace(generatedNamespace);
            ns.Types.Add(generatedType);

            var unit = new CodeCompileUnit();
            unit.ReferencedAssemblies.Add("System");
            unit.Namespaces.Add(ns);

            if (isVb)
            {
                unit.UserData["AllowLateBound"] = false;
                unit.UserData["RequireVariableDeclaration"] = true;
            }

            if (isVbPrimarySettingsFile)
                AddMyModule(unit, generatedType, generatedQualifiedNamespace);

            return unit;
        }

        private static void AddDefaultInstance([NotNull] CodeTypeDeclaration generatedType,
                                               bool isVbPrimarySettingsFile)
        {
            var settingsTypeReference = new CodeTypeReference(generatedType.Name);

            var invokeExpression = new CodeMethodInvokeExpression(
                new CodeTypeReferenceExpression(CreateReference<ApplicationSettingsBase>()),
                "Synchronized",
                new CodeObjectCreateExpression(settingsTypeReference));
            var castExpression = new CodeCastExpression(generatedType.Name, invokeExpression);

            var defaultInstanceField = new CodeMemberField(settingsTypeReference, "defaultInstance")
                                           {
                                               Attributes = MemberAttributes.Static | MemberAttributes.Private,
                                               InitExpression = castExpression
                                           };

            var defaultInstanceProperty = new CodeMemberProperty
                                              {
                                                  Attributes = MemberAttributes.Static | MemberAttributes.Public,
                                                  Name = "Default",
                                                  Type = settingsTypeReference,
                                                  HasGet = true,
                                                  HasSet = false
                                              };

            if (isVbPrimarySettingsFile)
            {
                // The getter for VB with auto-save etc.
                var snippet = @"
#If _MyType = ""WindowsForms"" Then
               If Not addedHandler Then
                    SyncLock addedHandlerLockObject
                        If Not addedHandler Then
                            AddHandler My.Application.Shutdown, AddressOf AutoSaveSettings
                            addedHandler = True
                        End If
                    End SyncLock
                End If
#End If";

                var addHandlerStatement = new CodeSnippetExpression {Value = snippet};
                defaultInstanceProperty.GetStatements.Add(addHandlerStatement);
            }

            var fieldReference = new CodeFieldReferenceExpression
                                 {
                                     FieldName = @"defaultInstance"
                                 };
            defaultInstanceProperty.GetStatements.Add(new CodeMethodReturnStatement(fieldReference));

            generatedType.Members.Add(defaultInstanceField);
            generatedType.Members.Add(defaultInstanceProperty);
        }

        [NotNull]
        private static CodeMemberProperty CodeDomPropertyFromSettingInstance([NotNull] SettingsModel model)
        {
            var typeName = model.IsConnectionString || model.IsWebServiceUrl
                               ? typeof(string).FullName
                               : model.Type;

            var member = new CodeMemberProperty
                         {
                             Name = model.Name,
                             HasGet = true,
                             Attributes = MemberAttributes.Public | MemberAttributes.Final,
                             Type = CreateReference(typeName)
                         };
            member.GetStatements.Add(new CodeMethodReturnStatement(
                                         new CodeCastExpression(member.Type,
                                                                new CodeIndexerExpression(
                                                                    new CodeThisReferenceExpression(),
                                                                    new CodePrimitiveExpression(model.Name)))));
            if (model.IsUserScope && !model.IsConnectionString)
            {
                // User settings should have setters (not connection strings, even though they are UserScoped)
                member.HasSet = true;
                member.SetStatements.Add(
                    new CodeAssignStatement(new CodeIndexerExpression(new CodeThisReferenceExpression(),
                                                                      new CodePrimitiveExpression(model.Name)),
                                            new CodePropertySetValueReferenceExpression()));
            }

            CodeAttributeDeclarationCollection attributes = member.CustomAttributes = new CodeAttributeDeclarationCollection();
            attributes.Add(model.IsApplicationScope
                               ? new CodeAttributeDeclaration(CreateReference<ApplicationScopedSettingAttribute>())
                               : new CodeAttributeDeclaration(CreateReference<UserScopedSettingAttribute>()));

            if (StringUtil.IsNotEmpty(model.Provider))
            {
                var settingsProvider =
                    new CodeAttributeDeclaration(CreateReference<SettingsProviderAttribute>());
                settingsProvider.Arguments.Add(new CodeAttributeArgument(new CodeTypeOfExpression(model.Provider)));
                attributes.Add(settingsProvider);
            }

            if (StringUtil.IsNotEmpty(model.Description))
            {
                var description = new CodeAttributeDeclaration(CreateReference<SettingsDescriptionAttribute>());
                description.Arguments.Add(
                    new CodeAttributeArgument(new CodePrimitiveExpression(model.Description)));
                attributes.Add(description);

                // The description is also added as triple-quote comment. There is no easy API to add this beforhand
                member.Comments.Add(new CodeCommentStatement("<summary>", true));
                member.Comments.Add(new CodeCommentStatement(SecurityElement.Escape(model.Description), true));
                member.Comments.Add(new CodeCommentStatement("</summary>", true));
            }

            attributes.Add(new CodeAttributeDeclaration(CreateReference<DebuggerNonUserCodeAttribute>()));

            if (model.IsConnectionString)
            {
                var specialSetting = new CodeAttributeDeclaration(CreateReference<SpecialSettingAttribute>());
                specialSetting.Arguments.Add(new CodeAttributeArgument(
                                                 new CodeFieldReferenceExpression(
                                                     new CodeTypeReferenceExpression(
                                                         CreateReference<SpecialSetting>()),
                                                     SpecialSetting.ConnectionString.ToString())));
                attributes.Add(specialSetting);
            }

            if (model.IsWebServiceUrl)
            {
                var specialSetting = new CodeAttributeDeclaration(CreateReference<SpecialSettingAttribute>());
                specialSetting.Arguments.Add(new CodeAttributeArgument(
                                                 new CodeFieldReferenceExpression(
                                                     new CodeTypeReferenceExpression(
                                                         CreateReference<SpecialSetting>()),
                                                     SpecialSetting.WebServiceUrl.ToString())));
                attributes.Add(specialSetting);
            }

            var hasDefaultValue = StringUtil.IsNotEmpty(model.Value) ||
                                  SystemString.Equals(model.Type, typeof(string).FullName,
                                                      StringComparison.Ordinal);
            if (model.GenerateDefaultValueInCode && hasDefaultValue)
            {
                var defaultValue = new CodeAttributeDeclaration(CreateReference<DefaultSettingValueAttribute>());
                defaultValue.Arguments.Add(new CodeAttributeArgument(new CodePrimitiveExpression(model.Value)));
                attributes.Add(defaultValue);
            }

            if (model.Roaming && model.IsUserScope)
            {
                var roaming = new CodeAttributeDeclaration(CreateReference<SettingsManageabilityAttribute>());
                roaming.Arguments.Add(new CodeAttributeArgument(
                                          new CodeFieldReferenceExpression(
                                              new CodeTypeReferenceExpression(
                                                  CreateReference<SettingsManageability>()),
                                              SettingsManageability.Roaming.ToString())));
                attributes.Add(roaming);
            }

            return member;
        }

        private static void AddMyModule([NotNull] CodeCompileUnit unit,
                                        [NotNull] CodeTypeDeclaration generatedType,
                                        [NotNull] string generatedQualifiedNamespace)
        {
            const string settingsAutoSave = @"#Region ""My.Settings Auto-Save Functionality""
#If _MyType = ""WindowsForms"" Then
    Private Shared addedHandler As Boolean

    Private Shared addedHandlerLockObject As New Object

    <Global.System.Diagnostics.DebuggerNonUserCodeAttribute(), Global.System.ComponentModel.EditorBrowsableAttribute(Global.System.ComponentModel.EditorBrowsableState.Advanced)> _
    Private Shared Sub AutoSaveSettings(sender As Global.System.Object, e As Global.System.EventArgs)
        If My.Application.SaveMySettingsOnExit Then
            My.Settings.Save()
        End If
    End Sub
#End If
#End Region";

            generatedType.Members.Add(new CodeSnippetTypeMember {Text = settingsAutoSave});

            var settingsClassReference =
                CreateReference(StringUtil.IsEmpty(generatedQualifiedNamespace)
                                    ? generatedType.Name
                                    : generatedQualifiedNamespace + "." + generatedType.Name);

            var settingsProperty = new CodeMemberProperty
                                   {
                                       Name = "Settings",
                                       HasGet = true,
                                       HasSet = false,
                                       Type = settingsClassReference,
                                       Attributes = MemberAttributes.Assembly | MemberAttributes.Final
                                   };
            settingsProperty.CustomAttributes.Add(
                new CodeAttributeDeclaration(CreateReference<HelpKeywordAttribute>())
                    {
                        Arguments = {new CodeAttributeArgument(new CodePrimitiveExpression(@"My.Settings"))}
                    });

            var settingsMemberAccess = new CodeMethodInvokeExpression(
                new CodeTypeReferenceExpression(settingsProperty.Type),
                "Default");
            settingsProperty.GetStatements.Add(new CodeMethodReturnStatement(settingsMemberAccess));

            var myModuleType = new CodeTypeDeclaration("MySettingsProperty")
                               {
                                   TypeAttributes =
                                       TypeAttributes.Public | TypeAttributes.NestedFamily | TypeAttributes.Sealed
                               };
            myModuleType.UserData["Module"] = true;

            myModuleType.CustomAttributes.Add(
                new CodeAttributeDeclaration(CreateReference("Microsoft.VisualBasic.HideModuleNameAttribute")));
            myModuleType.CustomAttributes.Add(new CodeAttributeDeclaration(
                                                  CreateReference<DebuggerNonUserCodeAttribute>()));
            myModuleType.CustomAttributes.Add(new CodeAttributeDeclaration(
                                                  CreateReference<CompilerGeneratedAttribute>()));

            myModuleType.Members.Add(settingsProperty);

            var myNamespace = new CodeNamespace("My");
            myNamespace.Types.Add(myModuleType);

            unit.Namespaces.Add(myNamespace);
        }

        private static CodeTypeReference CreateReference<T>()
        {
            return new CodeTypeReference(typeof(T)) {Options = CodeTypeReferenceOptions.GlobalReference};
        }

        private static CodeTypeReference CreateReference(string type)
        {
            return new CodeTypeReference(type) {Options = CodeTypeReferenceOptions.GlobalReference};
        }

        public enum Visibility
        {
            Public,
            Internal,
        }
    }
}
