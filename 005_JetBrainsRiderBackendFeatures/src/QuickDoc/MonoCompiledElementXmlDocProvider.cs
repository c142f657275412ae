/*
 * Supplies XML documentation for compiled elements from a local Mono documentation tree when the
 * assembly looks like a Mono or Unity reference, and falls back to the base provider otherwise.
 * The constructor loads the tree on a background task and reloads it whenever the application
 * runtime changes. Until loading finishes, or after a zip error marks the source corrupted, the
 * Mono path returns null. A lookup renders the containing type's page through the help tree under
 * a lock and picks the member's Docs node by XPath. It keeps summary, typeparam and param and
 * wraps them in a member element marked with a mono origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using JetBrains.Application.Platform;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Impl;
using JetBrains.ProjectModel.Platforms;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Impl.Reflection2;
using JetBrains.MelbeTra.Psi.XmlDoc;
using JetBrains.MelbeTra.Psi.XmlIndex;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Threading.Tasks;
using Monodoc;
using Monodoc.Generators;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  [SolutionComponent]
  public class MonoCompiledElementXmlDocProvider : CompiledElementXmlDocProvider
  {
    private readonly RiderApplicationRuntime myApplicationRuntime;
    private readonly ILogger myLogger;
    private readonly Lifetime myLifetime;
    private readonly IThreading myThreading;
    private readonly GlobalProgressModel myGlobalProgressModel;
    private readonly object myLockObject = new object();

    /// <summary>
    /// Both fields are assigned by the queued load task, and while either is null GetMonoXmlDoc
    /// returns null.
    /// </summary>
    private RootTree myHelpTree;
    private RawGenerator myMonoDocRawGenerator;
    /// <summary>
    /// Set when a zip error occurs while rendering; once set, every Mono lookup returns null.
    /// </summary>
    private bool myDocSourceIsCorrupted;

    public MonoCompiledElementXmlDocProvider(RiderApplicationRuntime applicationRuntime, ILogger logger, Lifetime lifetime, IThreading threading, GlobalProgressModel globalProgressModel)
    {
      myApplicationRuntime = applicationRuntime;
      myLogger = logger;
      myLifetime = lifetime;
      myThreading = threading;
      myGlobalProgressModel = globalProgressModel;
      // Reloads the documentation tree whenever the runtime changes, for as long as the
      // component's lifetime lasts. The direct call below does the first load.
      applicationRuntime.Changed.Advise(lifetime, (Unit _) => LoadDocumentationSource());
      LoadDocumentationSource();
    }

    public override XmlNode GetXmlDoc(CompiledElementBase element, bool inherit)
    {
      if (element.Module.ContainingProjectModule is Assembly assembly)
      {
        // For netstandard assemblies the regular docs are tried first. Mono docs are looked up
        // only when those are missing and the element is a type or has a containing type.
        if (assembly.AssemblyName.IsNetstandard())
        {
          var doc = base.GetXmlDoc(element, inherit);

          if (doc != null)
            return doc;

          ITypeElement typeInfo = null;

          if (element is ITypeElement theType)
            typeInfo = theType;
          else if (element.GetContainingType() != null)
          {
            var type = element.GetContainingType();

            if (type != null)
              typeInfo = type;
          }

          if (typeInfo != null)
          {
            element.GetPsiServices().Symbols.GetForwardedToAssemblies(assembly.AssemblyName, typeInfo.GetClrName()).Any(a => IsLikelyMonoOrUnity(a.Assembly.Location));
            // Mono docs are used when found; otherwise the base provider is asked again.
            return GetMonoXmlDoc(element, inherit) ?? base.GetXmlDoc(element, inherit);
          }
        }
        else if (IsLikelyMonoOrUnity(assembly.Location))
          return GetMonoXmlDoc(element, inherit) ?? base.GetXmlDoc(element, inherit);
      }

      return base.GetXmlDoc(element, inherit);
    }

    /// <summary>
    /// Looks two folders up from the container path. For a container path like
    /// .../mono/4.5/mscorlib.dll, Directory is 4.5 and its Directory is mono, which matches.
    /// </summary>
    private static bool IsLikelyMonoOrUnity(IAssemblyLocation location)
    {
      var container = location?.ContainerPhysicalPath?.Directory.Directory.Name;
      return container == "mono" || container == "UnityReferenceAssemblies";
    }

    [UsedImplicitly, CanBeNull, ThreadSafe]
    protected XmlNode GetMonoXmlDoc(CompiledElementBase element, bool inherit)
    {
      if (myHelpTree == null || myMonoDocRawGenerator == null || myDocSourceIsCorrupted)
        return null;

      if (element is null)
        return null;

      XmlNode elementDocFromMono = null;

      // Types read the Docs node of their own page, while methods and other members load the
      // containing type's page and select the member inside it.
      if (element is CompiledTypeElement compiledTypeElement)
      {
        var docFromMono = GetXmlByElementId(compiledTypeElement.XMLDocId);
        elementDocFromMono = FormatDoc(docFromMono, compiledTypeElement.XMLDocId, "/Type/Docs");
      }
      else if (element is IMethod method)
      {
        var containingType = method.GetContainingType() as CompiledElementBase;
        if (containingType == null)
          return null;

        var docFromMono = GetXmlByElementId(containingType.XMLDocId);

        var name = method.ShortName;
        if (method.TypeParameters.Any())
          name += "<" + method.TypeParameters.Select(a => a.ShortName).AggregateString(",") + ">";

        var ofParams = "";
        if (method.Parameters.Any())
        {
          // Each parameter adds a name condition, so overloads are told apart by parameter names.
          // For Foo<T>(a, b) the selector becomes Member[@MemberName='Foo<T>' and
          // ./Parameters/Parameter[@Name='a'] and ./Parameters/Parameter[@Name='b']].
          ofParams = method.Parameters.AggregateString((builder, s) => builder.Append(" and ./Parameters/Parameter[@Name='" + s.ShortName + "']"));
        }

        elementDocFromMono = FormatDoc(docFromMono, method.XMLDocId, "/Type/Members/Member[@MemberName='" + name + "'" + ofParams + "]/Docs");
      }
      else if (element is ITypeMember typeMember)
      {
        var containingType = typeMember.GetContainingType() as CompiledElementBase;
        if (containingType == null)
          return null;

        var docFromMono = GetXmlByElementId(containingType.XMLDocId);

        // Non-method members such as properties match on their name alone.
        elementDocFromMono = FormatDoc(docFromMono, typeMember.XMLDocId, "/Type/Members/Member[@MemberName='" + typeMember.ShortName + "']/Docs");
      }

      return elementDocFromMono;
    }

    /// <summary>
    /// Returns null when the page, the Docs node or its summary is missing. Only the first
    /// typeparam and the first param element are kept.
    /// </summary>
    private XmlNode FormatDoc(XmlDocument xmlDoc, string xmlDocId, string xpath)
    {
      var docs = xmlDoc?.SelectSingleNode(xpath);
      var summary = docs?.SelectSingleNode("summary");
      if (summary == null)
        return null;

      // These are captured before RemoveAll, which clears the Docs node's children and attributes.
      // They are then re-appended after summary.
      var typeParam = docs.SelectSingleNode("typeparam");
      var param = docs.SelectSingleNode("param");

      docs.RemoveAll();
      CleanupAttribution(summary);
      docs.AppendChild(summary);

      if (typeParam != null)
      {
        CleanupAttribution(typeParam);
        docs.AppendChild(typeParam);
      }

      if (param != null)
      {
        CleanupAttribution(param);
        docs.AppendChild(param);
      }

      var docReplacementDocument = new XmlDocument { XmlResolver = null };
      // The kept XML is re-parsed inside a member element named by the doc ID and tagged with
      // origin mono, and that element is what callers receive.
      docReplacementDocument.LoadXml("<member name=\"" + xmlDocId + "\" origin=\"mono\">" + docs.InnerXml + "</member>");
      return docReplacementDocument.SelectSingleNode("member");
    }

    private static void CleanupAttribution(XmlNode summary)
    {
      var attrib = summary.SelectSingleNode("attribution");
      if (attrib != null)
        summary.RemoveChild(attrib);
    }

    /// <summary>
    /// Logs a thread access warning when called on the dispatcher thread while no global progress
    /// is running; the lookup still proceeds.
    /// </summary>
    private XmlDocument GetXmlByElementId([CanBeNull] string xmlDocId)
    {
      if (myGlobalProgressModel.ProgressState.Count == 0)
        if (myThreading.Dispatcher.CheckAccess())
          myLogger.Warn(new ThreadAccessException());

      string data;
      {
        data = RenderUrl(xmlDocId);
        if (data == null)
          return null;
      }

      // Whitespace in the rendered page is preserved, and the null resolver keeps external
      // entities from being resolved.
      var xmlDocument = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
      xmlDocument.LoadXml(data);

      return xmlDocument;
    }

    private string RenderUrl(string xmlDocId)
    {
      if (string.IsNullOrEmpty(xmlDocId))
        return null;

      // Rendering through the shared help tree and generator is serialized by one lock across all
      // callers.
      lock (myLockObject)
      {
        try
        {
          return myHelpTree.RenderUrl(xmlDocId, myMonoDocRawGenerator, null);
        }
        catch (ICSharpCode.SharpZipLib.Zip.ZipException e)
        {
          myDocSourceIsCorrupted = true;
          myLogger.LogExceptionSilently(e);
        }
        catch (Exception e)
        {
          myLogger.LogException(e);
        }
      }

      return null;
    }

    private void LoadDocumentationSource()
    {
      var monoRuntime = myApplicationRuntime.GetMonoRuntime();
      // Looks for lib/monodoc under the Mono runtime root, then under Program Files/Mono when
      // there is no runtime or the folder is missing.
      var docDir = monoRuntime?.RootPath?.Combine("lib/monodoc");

      if (docDir == null || !docDir.ExistsDirectory)
      {
        myLogger.Verbose("Try using %ProgramFiles%/Mono instead.");
        docDir = PlatformUtils.GetProgramFiles(InteractionContext.Local)
          .Combine("Mono")
          .Combine("lib/monodoc");
      }

      if (!docDir.ExistsDirectory)
      {
        myLogger.Info($"Mono documentation location {docDir} not found.");
        return;
      }

      // Loading runs as a queued task bound to the component lifetime and is not awaited, so the
      // constructor returns before the tree is ready. A missing file only logs a warning and
      // leaves the fields unchanged.
      myThreading.Tasks
        .Queue(myLifetime, () =>
        {
          try
          {
            myHelpTree = RootTree.LoadTree(docDir.FullPath);
            myMonoDocRawGenerator = new RawGenerator();
          }
          catch (System.IO.FileNotFoundException e)
          {
            myLogger.LogException(LoggingLevel.WARN, e, "Mono documentation doesn't exist.");
          }
        })
        .NoAwait();
    }
  }
}
