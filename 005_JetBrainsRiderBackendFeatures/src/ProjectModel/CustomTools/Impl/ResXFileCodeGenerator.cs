/*
 * Generates the strongly typed designer class for a C# or VB project's .resx file. Execute reads
 * the resource entries, picks the output path, namespace and language, then builds a CodeDOM unit
 * with CrossPlatformStronglyTypedResourceBuilder. It patches that unit when the project's type
 * system lacks Type.Assembly, and to keep the version of an existing designer file. It then writes
 * the code to disk and, through a callback, adds the file to the project as a dependent item. The
 * helpers below read the existing designer file's namespace and generator version so that
 * regenerating leaves them as they were.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.CodeDom;
using System.CodeDom.Compiler;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.CSharp;
using JetBrains.ProjectModel.Properties.VB;
using JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools;
using JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools.Impl;
using JetBrains.MelbeTra.Feature.Services.Resx;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Resx;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.VB.Tree;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.ProjectModel.CustomTools.Impl
{
  // Mark as resx-language zone marker, in order to enable this tool depending on language availability
  [ShellComponent]
  [ZoneMarker(typeof(ILanguageResxZone))]
  public class ResXFileCodeGenerator : ISingleFileCustomTool
  {
    private const string Extension = "resx";
    private const string Suffix = ".Designer.";
    private const string InternalGeneratorMetadata = "ResXFileCodeGenerator";
    private const string PublicGeneratorMetadata = "PublicResXFileCodeGenerator";

    private readonly ILogger myLogger;

    public ResXFileCodeGenerator(ILogger logger)
    {
      myLogger = logger;
    }

    public string Name => Strings.ResXGenerator_Text;

    public string ActionName => Strings.GenerateResources_Text;

    [CanBeNull]
    public JetBrains.UI.Icons.IconId Icon => null;

    /// <summary>
    /// Both the public and the internal tool names map to this one generator.
    /// </summary>
    public string[] CustomTools => new[] {PublicGeneratorMetadata, InternalGeneratorMetadata};

    public string[] Extensions => EmptyArray<string>.Instance;

    public string[] Keywords => new[] {Extension, "resource", "generator"};

    public bool IsEnabled => true;

    public bool IsApplicable(IProjectFile projectFile) => true;

    public ISingleFileCustomToolExecutionResult Execute(IProjectFile projectFile)
    {
      var project = projectFile.GetProject();
      if (project == null)
        return SingleFileCustomToolExecutionResult.NotExecuted;

      // Only C# and VB projects yield a provider and language, so any other project type returns
      // NotExecuted here.
      ExtractLanguageProperties(project, out var codeDomProvider, out var languageType);
      if (codeDomProvider == null || languageType == null)
        return SingleFileCustomToolExecutionResult.NotExecuted;

      if (!(projectFile.Properties is ProjectFileProperties properties))
        return SingleFileCustomToolExecutionResult.NotExecuted;

      var resourceFilePath = projectFile.Location;

      // With no CustomToolOutput the name comes from the resource file, e.g. Strings.resx with the
      // C# provider (FileExtension "cs") gives Strings.Designer.cs beside the .resx.
      var generatedFileName = StringUtil.IsNullOrWhitespace(properties.CustomToolOutput)
        ? resourceFilePath.NameWithoutExtension + Suffix + codeDomProvider.FileExtension
        : properties.CustomToolOutput;
      var generatedFilePath = resourceFilePath.Parent.Combine(generatedFileName);

      // Try and find in the project model an existing file that matches the expect name, filtered to just IProjectFile
      var generatedFile =
        project.FindProjectItemsByLocation(generatedFilePath).SingleItem() as IProjectFile;

      // First, if there is a custom namespace value, use it.
      // Then try to work out the existing namespace, if there is one
      // Or finally, calculate the default namespace.
      var namespaceName = !string.IsNullOrWhiteSpace(properties.CustomToolNamespace)
        ? properties.CustomToolNamespace
        : GetExistingNamespace(generatedFile) ?? 
          NamespaceFolderUtil.CalculateExpectedNamespace(projectFile, languageType, false);

      // Null when there is no existing designer file; otherwise the version read from its
      // GeneratedCodeAttribute.
      var existingVersion = generatedFile?.GetExistingGeneratorCodeVersion(languageType);
      var platformNamespace = NamespaceFolderUtil.CalculateExpectedNamespace(projectFile, languageType, true);

      var generatePublicClass = properties.CustomTool.Equals(InternalGeneratorMetadata, StringComparison.OrdinalIgnoreCase);

      // A read failure is logged and ends the run without writing anything.
      var resourceList = ReadResourceList(projectFile, out var success);
      myLogger.Trace("resourceList {0}", resourceList.Select(x => $"{x.Key}:{x.Value}").QuoteListIfNeeded());
      if (!success) return SingleFileCustomToolExecutionResult.NotExecuted;

      var generatedFiles = new List<VirtualFileSystemPath>();
      var errors = new List<string>();
      // Generation runs under the English UI culture while the code is built and written.
      using (CultureUtil.UseUICulture(CultureUtil.English))
      {
        var className = resourceFilePath.NameWithoutExtension;
        var ccu = CrossPlatformStronglyTypedResourceBuilder.Create(resourceList, className, namespaceName,
          platformNamespace, codeDomProvider, generatePublicClass, out var unmappedResourceIdsArray);

        // Resource IDs the builder could not turn into properties don't stop generation; each is
        // reported as an error beside the written file.
        foreach (var item in unmappedResourceIdsArray)
          errors.Add("Could not generate property for resource ID '" + item + "'");

        // Correct missing Assembly info in .NET Core projects
        if (!SupportAssemblyProperty(project, languageType))
          FixupTypeInfo(ccu);

        // Keep the generator version of the existing designer file
        if (StringUtil.IsNotEmpty(existingVersion))
          FixupGeneratorCodeVersion(ccu, existingVersion);

        var builder = new StringBuilder();
        using (var writer = new StringWriter(builder))
          codeDomProvider.GenerateCodeFromCompileUnit(ccu, writer, new CodeGeneratorOptions());
        // Locking on the shared component instance stops two runs from writing to disk at the same
        // time.
        lock (this) // Protect against multiple simultaneous saves
          project.GetSolution().WriteToDisk(generatedFiles, errors, (generatedFilePath, builder.ToString()));
      }

      // The callback adds the file to the project model with AutoGen, DependentUpon and DesignTime
      // metadata, and only when it is missing.
      return new SingleFileCustomToolExecutionResult(generatedFiles, errors, () =>
      {
        generatedFilePath.AddToProjectModelIfMissing(projectFile,
          Pair.Of("AutoGen", "True"),
          Pair.Of("DependentUpon", projectFile.Name),
          Pair.Of("DesignTime", "True"));
      });
    }

    /// <summary>
    /// Reads the .resx file into a dictionary, using ResXResourceReader.
    /// </summary>
    [NotNull]
    private Dictionary<object, object> ReadResourceList([NotNull] IProjectFile projectFile, out bool success)
    {
      // If every try throws, success stays false and an empty dictionary is returned; a successful
      // try resets it to true.
      success = true;
      // Read the file into memory first, retrying up to 3 times
      for (int tries = 0; tries < 3; tries++)
      {
        try
        {
          success = true;
          var sourceFile = projectFile.Location;
          // The bytes are read into memory first so the reader works on a copy and not on an open
          // file.
          using (var memoryStream = new MemoryStream(sourceFile.ReadAllBytes()))
          using (var streamReader = new StreamReader(memoryStream))
          using (var resourceReader = new ResXResourceReader(streamReader))
          {
            // The base path lets the reader resolve file references in the .resx relative to its
            // own folder.
            resourceReader.BasePath = sourceFile.Parent.FullPath;
            var result = new Dictionary<object, object>();
            foreach (DictionaryEntry dictionaryEntry in resourceReader)
              result.Add(dictionaryEntry.Key, dictionaryEntry.Value);
            return result;
          }
        }
        catch (Exception e)
        {
          success = false;
          myLogger.Warn(e);
        }
      }
      return new Dictionary<object, object>();
    }

    // Fix call to ResourceManager constructor due to lack of Assembly param support on .NET Core
    private void FixupTypeInfo([NotNull] CodeCompileUnit ccu)
    {
      // Any mismatch in the expected CodeDOM shape throws and is only logged; by then the import
      // may already have been added.
      try
      {
        // The import is needed because GetTypeInfo is an extension method in System.Reflection.
        ccu.Namespaces[0].Imports.Add(new CodeNamespaceImport("System.Reflection"));
        // Walks into the ResourceManager getter: its one if statement, the one variable
        // declaration in its true branch, and the second argument of the object creation there,
        // the typeof(...).Assembly reference.
        var oce = (CodePropertyReferenceExpression) ((CodeObjectCreateExpression) ((CodeVariableDeclarationStatement) ((CodeConditionStatement) ((CodeMemberProperty) ccu.Namespaces[0].Types[0].Members.OfType<CodeMemberProperty>().Single(t => t.Name == "ResourceManager")).GetStatements.OfType<CodeConditionStatement>().Single())
          .TrueStatements.OfType<CodeVariableDeclarationStatement>().Single()).InitExpression).Parameters[1];
        // Turns typeof(X).Assembly into typeof(X).GetTypeInfo().Assembly.
        oce.TargetObject = new CodeMethodInvokeExpression(oce.TargetObject, "GetTypeInfo");
      }
      catch (Exception e)
      {
        myLogger.Warn(e);
      }
    }

    private void FixupGeneratorCodeVersion([NotNull] CodeCompileUnit ccu, [NotNull] string version)
    {
      try
      {
        // Only attributes on the first type of the first namespace are searched.
        var compilerAttribute = ccu.Namespaces[0].Types[0].CustomAttributes.OfType<CodeAttributeDeclaration>().SingleItem(x =>
          x.Name == "System.CodeDom.Compiler.GeneratedCodeAttribute");
        if (compilerAttribute == null)
          return;
        // The second GeneratedCodeAttribute argument is the version; the first, the tool name,
        // stays as generated.
        compilerAttribute.Arguments[1].Value = new CodePrimitiveExpression(version);
      }
      catch (Exception e)
      {
        myLogger.Warn(e);
      }
    }

    /// <summary>
    /// Returns null when there is no designer file or no PSI for it, and also when no namespace
    /// declaration is found.
    /// </summary>
    private string GetExistingNamespace([CanBeNull] IProjectFile file)
    {
      var csharpFile = file?.GetPrimaryPsiFile();
      if (csharpFile == null) return null;
      var finder = new NamespaceFinder();
      csharpFile.ProcessThisAndDescendants(finder);
      return finder.NamespaceName;
    }

    private class NamespaceFinder : IRecursiveElementProcessor
    {
      public string NamespaceName { get; private set; }

      public bool InteriorShouldBeProcessed(ITreeNode element)
      {
        // Don't descend into declarations, it's too slow
        return !(element is IDeclaration);
      }

      /// <summary>
      /// Setting this after the first namespace declaration stops the walk, so only the first one
      /// met is used.
      /// </summary>
      public bool ProcessingIsFinished { get; private set; }

      public void ProcessBeforeInterior(ITreeNode element)
      {
        if (element is INamespaceDeclaration namespaceDeclaration)
        {
          NamespaceName = namespaceDeclaration.QualifiedName;
          ProcessingIsFinished = true; // Don't really want to bother with the rest of the file
        }
      }

      public void ProcessAfterInterior(ITreeNode element)
      {
      }
    }

    private void ExtractLanguageProperties([NotNull] IProject project, [CanBeNull]out CodeDomProvider codeDomProvider,
      [CanBeNull] out PsiLanguageType languageType)
    {
      var projectProperties = project.ProjectProperties;
      if (projectProperties is CSharpProjectProperties)
      {
        codeDomProvider = new Microsoft.CSharp.CSharpCodeProvider();
        languageType = CSharpLanguage.Instance;
        return;
      }

      if (projectProperties is VBProjectProperties)
      {
        codeDomProvider = new Microsoft.VisualBasic.VBCodeProvider();
        languageType = VBLanguage.Instance;
        return;
      }

      myLogger.Verbose("Can't obtain CodeDomProvider for {0}", projectProperties.GetType());
      codeDomProvider = null;
      languageType = null;
    }

    private static bool SupportAssemblyProperty(IProject project, PsiLanguageType language)
    {
      // The check only looks at PSI modules whose language matches the generated code.
      var modules = project.GetPsiModules().Where(x => Equals(x.PsiLanguage, language)).ToList();
      // With no such module nothing can be checked, so the tool assumes Assembly is supported and
      // no rewrite happens.
      if (modules.IsEmpty()) return true;

      // The cookie sets the project's resolve context for the symbol lookups below.
      using (CompilationContextCookie.GetOrCreate(project.GetResolveContext()))
      {
        foreach (var module in modules)
        {
          var typeElement = module.GetPsiServices().Symbols.GetSymbolScope(module, true, true)
            .GetTypeElementByCLRName(PredefinedType.TYPE_FQN);
          // A module where the type cannot be resolved is skipped rather than treated as lacking
          // support.
          if (typeElement != null)
          {
            // One module whose type has no Assembly property is enough to return false.
            if (typeElement.Properties.All(x => x.ShortName != "Assembly")) return false;
          }
        }
      }

      return true;
    }
  }

  public static class ResXFileLanguageExtensions
  {
    private const string GeneratedCodeAttribute = nameof(GeneratedCodeAttribute);

    /// <summary>
    /// Returns the saved version of the .resx designer generator, or null if one wasn't detected
    /// </summary>
    [CanBeNull]
    public static string GetExistingGeneratorCodeVersion([NotNull] this IProjectFile projectFile,
      [NotNull] PsiLanguageType languageType)
    {
      // Only the PSI file of the requested language is read, so a C# project never looks at a VB
      // tree.
      var designerFilePsi = projectFile.GetPrimaryPsiFile(x =>
        Equals(x.PrimaryPsiLanguage, languageType));

      // Handle C# and VB
      if (designerFilePsi is ICSharpFile csharpFile)
      {
        // Only types declared directly inside namespace declarations are checked; the first
        // matching attribute wins, and a null constant yields null.
        return csharpFile.NamespaceDeclarations.SelectMany(x => x.TypeDeclarations)
          .SelectMany(x => x.Attributes)
          .Where(x => x.Name.ShortName == GeneratedCodeAttribute)
          .Select(x => x.Arguments[1].Value.ConstantValue.Value?.ToString()).FirstOrDefault();
      }

      if (designerFilePsi is IVBFile vbFile)
      {
        // Same search as for C#, but VB attributes expose the name through AttributeType and the
        // argument value through Expression.
        return vbFile.NamespaceDeclarations.SelectMany(x => x.TypeDeclarations)
          .SelectMany(x => x.Attributes)
          .Where(x => x.AttributeType.ShortName == GeneratedCodeAttribute)
          .Select(x => x.Arguments[1].Expression.ConstantValue.Value?.ToString()).FirstOrDefault();
      }
      return null;
    }
  }
}
