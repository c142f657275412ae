using System;
using System.CodeDom;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Platform.RdFramework.Base;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Flavours;
using JetBrains.ProjectModel.Web;
using JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Caches2;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.Rider.Backend.Resources;
using JetBrains.UI.Icons;
using JetBrains.Util;
using Microsoft.CSharp;
using Microsoft.VisualBasic;

namespace JetBrains.Rider.Backend.Features.ProjectModel.CustomTools.SettingFiles
{
    /// <summary>
    /// Runs the settings single-file generator for .settings files under either the public or the
    /// internal custom tool name. It writes the designer code and the updated config together.
    /// </summary>
    [ShellComponent]
    public class SettingsFileCodeGenerator : ISingleFileCustomTool
    {
        private readonly IShellLocks myLocks;
        private const string Extension = "settings";
        public const string InternalGeneratorMetadata = "SettingsSingleFileGenerator";
        public const string PublicGeneratorMetadata = "PublicSettingsSingleFileGenerator";

        public string Name => Strings.SettingsCodeBehindGenerator_Text;
        public string ActionName => Strings.GenerateCodeBehind_Text;
        public IconId Icon => null;
        public string[] CustomTools => new[] {PublicGeneratorMetadata, InternalGeneratorMetadata};
        public string[] Extensions => new[] {Extension};
        public string[] Keywords => new[] {Extension};
        public bool IsEnabled => true;

        public SettingsFileCodeGenerator(IShellLocks locks) => myLocks = locks;

        public bool IsApplicable(IProjectFile projectFile)
        {
            // FindMatchingDesignerFile asserts read access, so the lock must be taken first.
            using (myLocks.UsingReadLock())
            {
                return FindMatchingDesignerFile(projectFile) != null;
            }
        }

        public ISingleFileCustomToolExecutionResult Execute(IProjectFile projectFile)
        {
            try
            {
                // Generate runs before anything is written. A GeneratorException from either file
                // therefore leaves both files untouched.
                (IProjectFile file, string newContent, IProjectFile appConfigFile, string newConfigContent) generated;
                using (myLocks.UsingReadLock())
                {
                    generated = Generate(projectFile);
                }
                var (file, newContent, appConfigFile, newConfigContent) = generated;
                var filesToSave = new List<VirtualFileSystemPath>();
                var filesSaveErrors = new List<string>();
                // Both the designer file and the config file are written in one call. Per-file
                // failures are collected in filesSaveErrors rather than thrown.
                projectFile.GetSolution().WriteToDisk(filesToSave, filesSaveErrors, (file.Location, newContent), (appConfigFile.Location, newConfigContent));
                return new SingleFileCustomToolExecutionResult(filesToSave, filesSaveErrors);
            }
            catch (GeneratorException e)
            {
                // Only GeneratorException is turned into a message. Any other exception propagates
                // to the caller.
                return new SingleFileCustomToolExecutionResult(EmptyList<VirtualFileSystemPath>.Instance, new[] {e.Message});
            }
        }

        public (IProjectFile file, string newContent, IProjectFile appConfigFile, string newConfigContent) Generate([NotNull] IProjectFile projectFile)
        {
            // Callers must already hold the read lock, as IsApplicable and Execute do. Symbol and
            // project lookups below depend on it.
            myLocks.AssertReadAccessAllowed();

            var model = SettingsFileModel.TryParse(projectFile.Location.ToNativeFileSystemPath());
            if (model == null)
            {
                throw new GeneratorException("Unable to parse settings file");
            }

            // The designer file and app config use the same base name as the .settings file, with an additional
            // suffix. This might also find the primary VB generated .Designer.vb, but we'll check for that later, once
            // we've checked that this is a proper designer file
            var designerFile = FindMatchingDesignerFile(projectFile);
            if (designerFile == null)
            {
                throw new GeneratorException("Unable to find corresponding designer file");
            }

            var project = projectFile.GetProject();
            if (project == null)
            {
                throw new GeneratorException("Invalid project for settings file");
            }

            // App.config is preferred. Web.config is used only when no default App.config exists.
            var appConfigFile = project.FindDefaultAppConfig() ?? project.GetMainWebConfig();
            if (appConfigFile == null)
            {
                throw new GeneratorException("Unable to find configuration file in the project (App.config or Web.config)");
            }

            var generatedNamespace = model.GeneratedClassNamespace;
            var generatedClassName = model.GeneratedClassName;
            // Names missing from the .settings file fall back to the single class declared in the
            // existing designer file. That file must therefore parse and hold exactly one class.
            if (generatedNamespace.IsNullOrEmpty() || generatedClassName.IsNullOrEmpty())
            {
                var sourceFile = designerFile.ToSourceFile();
                if (sourceFile == null)
                {
                    throw new GeneratorException("Unable to parse designer file");
                }
                
                // Designer file must exist and contain a valid partial type
                var type = projectFile.GetSolution().GetPsiServices().Symbols.GetTypesAndNamespacesInFile(sourceFile)
                    .OfType<Class>()
                    .SingleItem();
                if (type == null)
                {
                    throw new GeneratorException("Unable to parse designer file");
                }

                if (generatedNamespace.IsNullOrEmpty())
                    generatedNamespace = type.GetContainingNamespace().QualifiedName;
                if (generatedClassName.IsNullOrEmpty())
                    generatedClassName = type.ShortName;
            }

            // The generated namespaces/class names in the .settings file might just be the class (or namespace)
            // name, which might be parent to the default namespace for this project.
            // We don't know what namespaces the file will be generated in, but they are probably going to be in the
            // default namespace, so we use that to fully qualify the namespace and class.
            var projectNamespace = project.GetDefaultNamespace() ?? string.Empty;
            // Ordinal-free StartsWith prefix check. An empty project namespace always matches, so
            // the namespace is kept as is. Otherwise a bare "Properties" under default "App"
            // becomes "App.Properties". A namespace already starting with the project namespace is
            // left unchanged.
            var generatedQualifiedNamespace = generatedNamespace.StartsWith(projectNamespace)
                ? generatedNamespace
                : projectNamespace + "." + generatedNamespace;

            var designerFileContent = GenerateDesignerFile(projectFile, designerFile, model, generatedNamespace,
                                                           generatedQualifiedNamespace, generatedClassName);
            var appConfigContent =
                GenerateAppConfigFile(model, appConfigFile, generatedQualifiedNamespace, generatedClassName);

            return (designerFile, designerFileContent, appConfigFile, appConfigContent);
        }

        private string GenerateDesignerFile([NotNull] IProjectFile projectFile,
                                            [NotNull] IProjectFile designerFile,
                                            [NotNull] SettingsFileModel model,
                                            [NotNull] string generatedNamespace,
                                            [NotNull] string generatedQualifiedNamespace,
                                            [NotNull] string generatedTypeName)
        {
            // VS uses the settings file location to deduce the language from the file extension
            // We use the designer file because the Primary Settings file could be VB, with a custom namespace, but
            // the generated C# designer file would create a C# type with the namespace *and* generate something
            // like My.Settings.Default, which VB would not resolve to the C# type.
            CodeDomProvider codeDomProvider;
            // The language is taken from the designer file, not the settings file. The output must
            // compile in the language the designer file already uses.
            switch (designerFile.LanguageType)
            {
                case CSharpProjectFileType _:
                    codeDomProvider = new CSharpCodeProvider();
                    break;
                case VBProjectFileType _:
                    codeDomProvider = new VBCodeProvider();
                    break;
                default:
                    throw new GeneratorException("Unknown language: " + designerFile.LanguageType.PresentableName);
            }

            // Visibility comes only from the custom tool name. "PublicSettingsSingleFileGenerator"
            // gives Public. Anything else, including non-ProjectFileProperties or a missing tool,
            // gives Internal.
            var visibility = (projectFile.Properties as ProjectFileProperties)?.CustomTool.StartsWith("Public",
                                                                                                       StringComparison.OrdinalIgnoreCase) ?? false
                                 ? SettingsFileCodeDomBuilder.Visibility.Public
                                 : SettingsFileCodeDomBuilder.Visibility.Internal;

            // Only a settings file in the app-designer folder counts as primary. Together with a
            // VB designer file, that triggers the My module and auto-save code.
            var isAppDesigner = (projectFile.ParentFolder as ProjectFolderImpl)?.IsAppDesigner ?? false;

            var unit = SettingsFileCodeDomBuilder.Build(codeDomProvider, model, generatedNamespace,
                generatedQualifiedNamespace, generatedTypeName, visibility, isAppDesigner);

            try
            {
                // Checks names from the settings file, such as setting, class and namespace names,
                // before generating. An invalid identifier becomes a reported message instead of
                // broken output.
                CodeGenerator.ValidateIdentifiers(unit);
            }
            catch (ArgumentException e)
            {
                throw new GeneratorException(e.Message);
            }

            var sb = new System.Text.StringBuilder();
            using (var sw = new StringWriter(sb))
            {
                codeDomProvider.GenerateCodeFromCompileUnit(unit, sw, new CodeGeneratorOptions());
            }

            return sb.ToString();
        }

        [NotNull]
        private static string GenerateAppConfigFile([NotNull] SettingsFileModel model,
                                                    [NotNull] IProjectFile appConfigFile,
                                                    [NotNull] string generatedQualifiedNamespace,
                                                    [NotNull] string generatedTypeName)
        {
            try
            {
                XDocument xml;
                // IgnoreWhitespace drops the original formatting, so the file is re-indented on
                // save with 4 spaces. Without an XmlResolver, DTD parsing does not fetch external
                // resources. Entity expansion is capped at 10,000,000 characters.
                var readerSettings = new XmlReaderSettings
                                     {
                                         IgnoreWhitespace = true,
                                         DtdProcessing = DtdProcessing.Parse,
                                         MaxCharactersFromEntities = 10000000,
                                         XmlResolver = null
                                     };
                using (var reader = XmlReader.Create(appConfigFile.Location.FullPath, readerSettings))
                {
                    xml = XDocument.Load(reader);
                }

                SettingsFileAppConfigUpdater.Update(xml, model, generatedQualifiedNamespace, generatedTypeName);

                // XML writer will default to writing out using UTF-8, but let's be explicit about it, and remove the
                // BOM. VS assumes UTF-8 encoding without a BOM, and therefore doesn't display settings that have e.g.
                // unicode characters (well, the file doesn't show anything)
                // Handily, XDocument.Save() does output a BOM, but saving XML does not
                using (var stream = new MemoryStream())
                {
                    string content;
                    using (var writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
                    {
                        writer.Indentation = 4;
                        writer.IndentChar = ' ';
                        writer.Formatting = Formatting.Indented;

                        xml.Save(writer);
                    }

                    content = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                    var preamble = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetPreamble());
                    // Writing through XmlTextWriter with Encoding.UTF8 emits a BOM. The preamble
                    // is stripped here so the config is saved as UTF-8 without one.
                    if (content.StartsWith(preamble))
                        content = content.Remove(0, preamble.Length);

                    return content;
                }
            }
            catch (Exception e)
            {
                // Any read, parse or update failure in the config is reported as a message rather
                // than thrown as-is.
                throw new GeneratorException("Unable to parse App.config: " + e.Message);
            }
        }

        [CanBeNull]
        private IProjectFile FindMatchingDesignerFile([NotNull] IProjectFile projectFile)
        {
            myLocks.AssertReadAccessAllowed();

            var parentFolder = projectFile.ParentFolder;
            if (parentFolder == null) return null;

            // The file that we want to run on is the settings file, which will have a base name that corresponds to the
            // designer file. Note that the VB primary My file is *NOT* a derivative of the settings file, but it will be
            // generated by this generator, along with its implicitly imported extended designer file.
            // Find the X.designer.cs/vb file, where X is the base name of the projectFile
            var designerFilePrefix = $"{projectFile.Location.NameWithoutExtension}.designer";
            // SingleItem yields null when zero or several files match the prefix. In both cases
            // the tool is treated as not applicable.
            return parentFolder.GetSubFiles()
                               .SingleItem(x => x.Name.StartsWith(designerFilePrefix, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Marks expected, user-facing failures. Execute reports their message instead of letting
        /// them escape.
        /// </summary>
        private sealed class GeneratorException : Exception
        {
            public GeneratorException(string message) : base(message)
            {
            }
        }
    }
}
