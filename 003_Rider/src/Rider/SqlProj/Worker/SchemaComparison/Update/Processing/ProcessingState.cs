/*
 * Collects the file, project-property, assembly-reference and XML-schema-collection changes
 * produced while a schema comparison update is processed, and hands out the processors that
 * produce them. Each request method builds one change object, appends it to its own list and
 * returns it, so the caller keeps a handle while the list keeps call order and any repeats. The
 * methods that add file content also record which path a model element was written to, and
 * TryGetPathOfAddedElement and WillFileBeCreated later consult that record. Processor lookups are
 * forwarded to the four providers given at construction.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Provider;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Provider;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Provider;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Provider;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing
{
  internal class ProcessingState
  {
    /// <summary>
    /// Parameterless delegate that yields a ProcessingState, so whatever supplies it must also
    /// supply the four providers the constructor needs.
    /// </summary>
    public delegate ProcessingState Factory();
    
    /// <summary>
    /// Nothing here deduplicates requests, so two calls with equal arguments give two entries in
    /// the same list.
    /// </summary>
    private readonly List<ReplaceTextInFile> myElementsForUpdate = new List<ReplaceTextInFile>();
    private readonly List<RemoveTextInFile> myElementsForRemove = new List<RemoveTextInFile>();
    private readonly List<AppendToFile> myAppendRequests = new List<AppendToFile>();
    private readonly List<SetProjectProperty> myPropertyChanges = new List<SetProjectProperty>();
    private readonly List<AddOrUpdateAssemblyReference> myAddOrUpdateAssemblyReferences = new List<AddOrUpdateAssemblyReference>();
    private readonly List<RemoveAssemblyReference> myRemoveAssemblyReferences = new List<RemoveAssemblyReference>();
    private readonly List<AddOrUpdateXmlSchemaCollection> myAddOrUpdateXmlSchemaCollections = new List<AddOrUpdateXmlSchemaCollection>();
    private readonly List<RemoveXmlSchemaCollection> myRemoveXmlSchemaCollections = new List<RemoveXmlSchemaCollection>();
    private readonly List<CreateFile> myCreateFileRequests = new List<CreateFile>();
    /// <summary>
    /// Maps an added model element to the file its text went to. The indexer assignment replaces
    /// any earlier entry, so a later append or create for the same element overwrites the earlier
    /// path.
    /// </summary>
    private readonly IDictionary<IModelElement, string> myPathForCreatedElements = new Dictionary<IModelElement, string>();

    private readonly IRemoveProcessorProvider myRemoveProcessorProvider;
    private readonly IUpdatesProcessorProvider myUpdatesProcessorProvider;
    private readonly IAddProcessorProvider myAddProcessorProvider;
    private readonly IModelPropertyProcessorProvider myModelPropertyProcessorProvider;

    private readonly ISet<IModelElement> myProcessedElements;
    
    
    public ProcessingState(
      IRemoveProcessorProvider removeProcessorProvider,
      IUpdatesProcessorProvider updatesProcessorProvider,
      IAddProcessorProvider addProcessorProvider,
      IModelPropertyProcessorProvider modelPropertyProcessorProvider)
    {
      myRemoveProcessorProvider = removeProcessorProvider;
      myUpdatesProcessorProvider = updatesProcessorProvider;
      myAddProcessorProvider = addProcessorProvider;
      myModelPropertyProcessorProvider = modelPropertyProcessorProvider;

      myProcessedElements = new HashSet<IModelElement>();
    }


    /// <summary>
    /// These properties return the backing lists themselves, typed as IEnumerable. An enumeration
    /// started later sees requests added since, and adding a request during an enumeration makes
    /// List throw InvalidOperationException.
    /// </summary>
    public IEnumerable<RemoveTextInFile> RemoveTextRequests => myElementsForRemove;
    
    public IEnumerable<ReplaceTextInFile> ReplaceTextRequests => myElementsForUpdate;
    
    public IEnumerable<CreateFile> CreateFileRequests => myCreateFileRequests;

    public IEnumerable<AppendToFile> AppendTextRequests => myAppendRequests;
    
    public IEnumerable<SetProjectProperty> SetPropertyRequests => myPropertyChanges;
    
    // Configure reference entries
    public IEnumerable<AddOrUpdateAssemblyReference> AddOrUpdateAssembliesReferences => myAddOrUpdateAssemblyReferences;

    public IEnumerable<RemoveAssemblyReference> RemoveAssembliesReferences => myRemoveAssemblyReferences;

    public IEnumerable<AddOrUpdateXmlSchemaCollection> AddOrUpdateXmlSchemas => myAddOrUpdateXmlSchemaCollections;

    public IEnumerable<RemoveXmlSchemaCollection> RemoveXmlSchemas => myRemoveXmlSchemaCollections;


    /// <summary>
    /// Appends to existing files and appends to files still pending creation share one list.
    /// Consumers of AppendTextRequests get both kinds interleaved in call order and tell them apart
    /// by type.
    /// </summary>
    public AppendToExistingFile AppendToExistingFile(IModelElement modelElement, string file, string text)
    {
      var appendRequest = new AppendToExistingFile(file, text);
      myAppendRequests.Add(appendRequest);
      myPathForCreatedElements[modelElement] = file;
      return appendRequest;
    }

    public AppendToNotYetCreatedFile AppendToNotYetCreatedFile(IModelElement modelElement, string file, string text)
    {
      var appendRequest = new AppendToNotYetCreatedFile(file, text);
      myAppendRequests.Add(appendRequest);
      myPathForCreatedElements[modelElement] = file;
      return appendRequest;
    }

    /// <summary>
    /// Records the element's path as well as the creation request, which is what makes
    /// WillFileBeCreated true for this path.
    /// </summary>
    public CreateFile CreateFile(IModelElement modelElement, string path, string text)
    {
      var createFile = new CreateFile(path, text);
      myCreateFileRequests.Add(createFile);
      myPathForCreatedElements[modelElement] = path;
      return createFile;
    }

    /// <summary>
    /// Treats SourceName as the file path. For example, SourceName "Tables/T.sql" with Offset 120
    /// and Length 45 queues a removal with exactly those three values.
    /// </summary>
    public RemoveTextInFile RemoveTextInFile(ISourceInformation sourceInformation) => RemoveTextInFile(sourceInformation.SourceName, sourceInformation.Offset, sourceInformation.Length);

    public RemoveTextInFile RemoveTextInFile(string file, int offset, int length)
    {
      var removeTextInFile = new RemoveTextInFile(file, offset, length);
      myElementsForRemove.Add(removeTextInFile);
      return removeTextInFile;
    }

    /// <summary>
    /// Unlike the append and create methods, removals and replacements record no element path, so
    /// TryGetPathOfAddedElement knows nothing of them.
    /// </summary>
    public ReplaceTextInFile ReplaceTextInFile(string file, int offset, int length, string replacementText)
    {
      var textChange = new ReplaceTextInFile(file, offset, length, replacementText);
      myElementsForUpdate.Add(textChange);
      return textChange;
    }
    
    /// <summary>
    /// Assembly and XML schema collection requests live apart from text edits, each in an
    /// add-or-update list and a remove list. An add and a remove for the same name can both be
    /// queued, because no conflict check is made.
    /// </summary>
    public AddOrUpdateAssemblyReference AddOrUpdateAssemblyReference(string sqlAssemblyName, byte[] assemblyContents, string path, IReadOnlyDictionary<string, string> referenceProperties)
    {
      var addOrUpdateAssembly = new AddOrUpdateAssemblyReference(sqlAssemblyName, assemblyContents, path, referenceProperties);
      myAddOrUpdateAssemblyReferences.Add(addOrUpdateAssembly);
      return addOrUpdateAssembly;
    }

    public RemoveAssemblyReference RemoveAssemblyReference(string sqlAssemblyName)
    {
      var removeAssemblyReference = new RemoveAssemblyReference(sqlAssemblyName);
      myRemoveAssemblyReferences.Add(removeAssemblyReference);
      return removeAssemblyReference;
    }

    public AddOrUpdateXmlSchemaCollection AddOrUpdateXmlSchemaCollection(string name, string schema, string definition, string path)
    {
      var addOrUpdateXmlSchemaCollection = new AddOrUpdateXmlSchemaCollection(name, schema, definition, path);
      myAddOrUpdateXmlSchemaCollections.Add(addOrUpdateXmlSchemaCollection);
      return addOrUpdateXmlSchemaCollection;
    }

    public RemoveXmlSchemaCollection RemoveXmlSchemaCollection(string name, string schema)
    {
      var removeXmlSchemaCollection = new RemoveXmlSchemaCollection(name, schema);
      myRemoveXmlSchemaCollections.Add(removeXmlSchemaCollection);
      return removeXmlSchemaCollection;
    }

    public SetProjectProperty SetProjectProperty(string propertyName, string propertyValue)
    {
      var propertyChange = new SetProjectProperty(propertyName, propertyValue);
      myPropertyChanges.Add(propertyChange);
      return propertyChange;
    }

    /// <summary>
    /// On a miss the out value stays null and false is returned. Example: after CreateFile(e,
    /// "dbo/Tables/T.sql", text) this gives true and that path, while an element never passed to an
    /// append or create method gives false.
    /// </summary>
    public bool TryGetPathOfAddedElement(IModelElement modelElement, out string pathToFile)
    {
      pathToFile = null;

      if (!myPathForCreatedElements.ContainsKey(modelElement))
        return false;

      pathToFile = myPathForCreatedElements[modelElement];
      return true;
    }

    /// <summary>
    /// Linear scan over the creation requests only, comparing with string ==, which is ordinal and
    /// case-sensitive. A pending "T.sql" does not match "t.sql", and append requests are never
    /// considered.
    /// </summary>
    public bool WillFileBeCreated(string path)
      => myCreateFileRequests.Any(x => x.Path == path);

    /// <summary>
    /// The Get*Processor methods only forward to their providers. What comes back for an
    /// unsupported element or property name, whether null or an exception, is decided by the
    /// provider.
    /// </summary>
    public IRemoveProcessor GetRemoveProcessor(IModelElement targetElement)
    {
      return myRemoveProcessorProvider.GetFor(targetElement);
    }

    public IUpdatesProcessor GetUpdateProcessor(IModelElement modelElement)
    {
      return myUpdatesProcessorProvider.GetFor(modelElement);
    }

    public IAddProcessor GetAddProcessor(IModelElement modelElement)
    {
      return myAddProcessorProvider.GetFor(modelElement);
    }

    public IModelPropertyUpdateProcessor GetPropertyProcessor(string propertyName)
    {
      return myModelPropertyProcessorProvider.GetFor(propertyName);
    }

    /// <summary>
    /// Membership in myProcessedElements is judged by the element's own equality.
    /// </summary>
    public bool IsProcessed(IModelElement modelElement)
    {
      return myProcessedElements.Contains(modelElement);
    }
  }
}
