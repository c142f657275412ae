/*
 * Handles three XDT requests for solution project files coming over the protocol: creating a
 * transform file, previewing a transform and applying one. The constructor binds all three
 * handlers to the solution's XDT model. Preview and apply both use `RunTransformationInMemory`,
 * which reads the configuration file and the transform file as text, applies the transform to a
 * whitespace-preserving document and returns the resulting XML. Preview returns that text under a
 * read lock without writing anything. Apply overwrites the configuration file inside a solution
 * transaction. XML errors are logged as warnings and rethrown to the caller.
 */
using System;
using System.IO;
using System.Xml;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions.Modifications;
using JetBrains.DocumentManagers.impl;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Features.Xdt;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using Microsoft.Web.XmlTransform;

namespace JetBrains.Rider.Backend.Features.Xdt
{
  [SolutionComponent]
  public class XdtHost
  {
    private readonly ISolution mySolution;
    private readonly ILogger myLogger;
    private readonly ProjectModelViewHost myProjectModelViewHost;

    public XdtHost(ISolution solution, ILogger logger, ProjectModelViewHost projectModelViewHost)
    {
      mySolution = solution;
      // Construction fails by assertion if the solution has no mark.
      Assertion.NotNull(solution.GetSolutionMark(), "solution.GetSolutionMark()");
      solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
      myLogger = logger;
      myProjectModelViewHost = projectModelViewHost;
      var model = solution.GetProtocolSolution().GetXdtModel();
      model.AddXdtTransformation.Set(AddXdtTransformationHandler);
      model.PreviewXdtTransformation.Set(PreviewXdtTransformationHandler);
      model.PerformXdtTransformation.Set(PerformXdtTransformationHandler);
    }

    /// <summary>
    /// Writes a default transform file next to the configuration file, adds it to the project
    /// nested under that file, and returns the new item's protocol id.
    /// </summary>
    private int AddXdtTransformationHandler(AddXdtTransformationCommand command)
    {
      myLogger.Trace("Start add XDT transformation '{0}'", command.ItemName);
      var configurationItem = myProjectModelViewHost.GetItemOrThrow<IProjectFile>(command.ConfigurationItemId);
      var configurationFolder = configurationItem.ParentFolder;
      // Configuration items without a parent folder throw before anything is written to disk.
      if (configurationFolder == null)
        throw new NullReferenceException("configurationItem.ParentFolder should not be null");

      // Example: a folder at /app with ItemName "Web.Release.config" gives
      // /app/Web.Release.config; the path must be absolute.
      VirtualFileSystemPath itemLocation = configurationFolder.Location / command.ItemName;
      itemLocation.AssertIsAbsolute();
      IProjectItem rootItem = null;

      Lifetime.Using(lifetime =>
      {
        mySolution.InvokeUnderTransaction(cookie =>
        {
          myLogger.Trace("Creating file at '{0}'", itemLocation);

          // The file is written to disk first, so the add action below picks up an existing file;
          // an existing file at that path is overwritten.
          File.WriteAllText(itemLocation.FullPath, GetDefaultTransformationText(command.Configuration));

          var project = configurationItem.GetProject();
          if (project == null)
            throw new NullReferenceException("project should not be null");

          var relativeFolderLocation = configurationFolder.Location;

          // Gets or creates the project folder matching the configuration file's folder, so the
          // new item lands in the same place.
          var destinationFolder = ProjectFileUtil.GetOrCreateProjectFolder(project, relativeFolderLocation, null, null);

          var addItemTaskAction = new AddItemPreserveDirectoriesTaskAction(lifetime, cookie,
            destinationFolder, itemLocation, null, null, true);

          // Setting `DependentUpon` to the configuration file's name nests the transform under it
          // in the project view.
          addItemTaskAction.Parameters.SetDependentUpon(configurationItem.Name);

          // `rootItem` is set only inside the transaction; if the transaction throws, the
          // exception propagates and the id lookup below is never reached.
          rootItem = addItemTaskAction.Execute();
        });
      });

      myLogger.Trace("Finished add XDT transformation '{0}'", command.ItemName);
      return myProjectModelViewHost.GetIdByItem(rootItem);
    }


    private XdtTransformationResult PreviewXdtTransformationHandler(PreviewXdtTransformationCommand command)
    {
      // The read lock covers the item lookups and both file reads; nothing is modified here.
      using (ReadLockCookie.Create())
      {
        myLogger.Trace("Start preview XDT transformation");

        var configurationItem = myProjectModelViewHost.GetItemOrThrow<IProjectFile>(command.ConfigurationItemId);
        var transformItem = myProjectModelViewHost.GetItemOrThrow<IProjectFile>(command.TransformItemId);
  
        try
        {
          var result = RunTransformationInMemory(configurationItem, transformItem);

          myLogger.Trace("Finished preview XDT transformation");
          return new XdtTransformationResult(result);
        }
        catch (XmlException e)
        {
          myLogger.LogMessage(LoggingLevel.WARN, "Failed to execute XDT transformation: {0}", e.Message);
          throw;
        }
      }
    }

    /// <summary>
    /// Looks up both items, transforms them and writes the result back over the configuration file,
    /// all inside one transaction so the change is recorded in the project model.
    /// </summary>
    private Unit PerformXdtTransformationHandler(PerformXdtTransformationCommand command)
    {
      Lifetime.Using(lifetime =>
      {
        mySolution.InvokeUnderTransaction(cookie =>
        {
          myLogger.Trace("Start perform XDT transformation");

          var configurationItem = myProjectModelViewHost.GetItemOrThrow<IProjectFile>(command.ConfigurationItemId);
          var transformItem = myProjectModelViewHost.GetItemOrThrow<IProjectFile>(command.TransformItemId);

          try
          {
            var result = RunTransformationInMemory(configurationItem, transformItem);
            // The write stream is tied to this short-lived lifetime, which ends when the `using`
            // block exits.
            using (var definition = new LifetimeDefinition())
            {
              using (var sw = new StreamWriter(configurationItem.CreateWriteStream(definition.Lifetime)))
              {
                // `WriteLine` adds a trailing newline after the transformed XML.
                sw.WriteLine(result);
              }
            }

            myLogger.Trace("Finished perform XDT transformation");
          }
          catch (XmlException e)
          {
            myLogger.LogMessage(LoggingLevel.WARN, "Failed to execute XDT transformation: {0}", e.Message);
            throw;
          }
        });
      });
      return Unit.Instance;
    }

    /// <summary>
    /// Both inputs are read as text, so their contents can come from the project model's files
    /// rather than from fixed paths on disk.
    /// </summary>
    private static string RunTransformationInMemory(IProjectFile configurationFile, IProjectFile transformFile)
    {
      var configurationXml = ProjectFileUtil.ReadTextFromFile(configurationFile, out _);
      var transformXml = ProjectFileUtil.ReadTextFromFile(transformFile, out _);

      // `PreserveWhitespace` keeps the configuration's original formatting, and a null
      // `XmlResolver` stops external resources from being resolved while loading.
      var document = new XmlTransformableDocument {PreserveWhitespace = true, XmlResolver = null};
      document.LoadXml(configurationXml);
      // `false` tells `XmlTransformation` that the string holds the transform XML itself, not a
      // file path.
      var transformation = new XmlTransformation(transformXml, false, null);
      transformation.Apply(document);

      return document.InnerXml;
    }

    /// <summary>
    /// Builds the starter transform text; only a configuration named "release" (any casing) gets
    /// the line that removes the `debug` attribute from `compilation`.
    /// </summary>
    private static string GetDefaultTransformationText(string configuration)
    {
      // Example: "Release" inserts the compilation transform line; "Debug" inserts an empty
      // string, which leaves a blank line inside `system.web`.
      var transformStr = configuration.Equals("release", StringComparison.OrdinalIgnoreCase)
        ? @"    <compilation xdt:Transform=""RemoveAttributes(debug)"" />"
        : string.Empty;

      return
        // MelbeTra disable once StringLiteralTypo
@"<?xml version=""1.0"" encoding=""utf-8""?>
<!-- For more information on using web.config transformations visit http://go.microsoft.com/fwlink/?LinkId=125889 -->

<configuration xmlns:xdt=""http://schemas.microsoft.com/XML-Document-Transform"">
  <!--
    In the example below, the ""SetAttributes"" transform will change the value of 
    ""connectionString"" to use ""ReleaseSQLServer"" only when the ""Match"" locator 
    finds an attribute ""name"" that has a value of ""MyDB"".
    
    <connectionStrings>
      <add name=""MyDB"" 
        connectionString=""Data Source=ReleaseSQLServer;Initial Catalog=MyReleaseDB;Integrated Security=True"" 
        xdt:Transform=""SetAttributes"" xdt:Locator=""Match(name)""/>
    </connectionStrings>
  -->
  <system.web>
" + transformStr + @"
    <!--
      In the example below, the ""Replace"" transform will replace the entire 
      <customErrors> section of your web.config file.
      Note that because there is only one customErrors section under the 
      <system.web> node, there is no need to use the ""xdt:Locator"" attribute.
      
      <customErrors defaultRedirect=""GenericError.htm""
        mode=""RemoteOnly"" xdt:Transform=""Replace"">
        <error statusCode=""500"" redirect=""InternalError.htm""/>
      </customErrors>
    -->
  </system.web>
</configuration>";
    }
  }
}
