/*
 * Request made of three path strings, a required RdScriptPackage and an optional RdProject. Only
 * Project may be null. The constructor rejects null for the other four values. Equality, hashing
 * and printing go through the nested types' own members. On the wire, the three strings come
 * first, then the package through RdScriptPackage's serializer, then the project through a
 * nullable wrapper built from RdProject's serializers.
 */
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Rd.Reflection;
using JetBrains.Threading;
using JetBrains.Rider.PMC.Plugin;
using JetBrains.Rider.PMC.Plugin.Model;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using System;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>
  /// <p>Generated from: <i>rd\PowerShell\Model\RdInitScriptExecutionRequest.kt</i></p>
  /// </summary>
  public sealed class RdInitScriptExecutionRequest : IPrintable, IEquatable<RdInitScriptExecutionRequest>
  {
    //fields
    [NotNull]
    public string ScriptPath {get; private set;}
    [NotNull]
    public string InstallPath {get; private set;}
    [NotNull]
    public string ToolsPath {get; private set;}
    [NotNull]
    public RdScriptPackage ScriptPackage {get; private set;}
    /// <summary>
    /// Project is the only optional member. It adds 0 to the hash when absent and is written
    /// through WriteRdProjectNullable.
    /// </summary>
    [CanBeNull]
    public RdProject Project {get; private set;}
    //constructors
    public RdInitScriptExecutionRequest([NotNull] string scriptPath, [NotNull] string installPath, [NotNull] string toolsPath, [NotNull] RdScriptPackage scriptPackage, [CanBeNull] RdProject project)
    {
      if (scriptPath == null) throw new System.ArgumentNullException("scriptPath");
      if (installPath == null) throw new System.ArgumentNullException("installPath");
      if (toolsPath == null) throw new System.ArgumentNullException("toolsPath");
      // scriptPackage is checked but project is not, so a request without a project is valid.
      if (scriptPackage == null) throw new System.ArgumentNullException("scriptPackage");
      ScriptPath = scriptPath;
      InstallPath = installPath;
      ToolsPath = toolsPath;
      ScriptPackage = scriptPackage;
      Project = project;
    }
    //deconstruct
    public void Deconstruct([NotNull] out string scriptPath, [NotNull] out string installPath, [NotNull] out string toolsPath, [NotNull] out RdScriptPackage scriptPackage, [CanBeNull] out RdProject project)
    {
      scriptPath = ScriptPath;
      installPath = InstallPath;
      toolsPath = ToolsPath;
      scriptPackage = ScriptPackage;
      project = Project;
    }
    
    //methods
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      // The exact-type check runs first, so this cast cannot fail.
      return Equals((RdInitScriptExecutionRequest) obj);
    }
    
    public bool Equals(RdInitScriptExecutionRequest other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The static object.Equals handles a null Project on either side: two nulls are equal, and
      // one null against a project is not. Non-null projects and packages are compared with their
      // own Equals.
      return 
        Equals(ScriptPath, other.ScriptPath) && 
        Equals(InstallPath, other.InstallPath) && 
        Equals(ToolsPath, other.ToolsPath) && 
        Equals(ScriptPackage, other.ScriptPackage) && 
        Equals(Project, other.Project);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + ScriptPath.GetHashCode();
        hash = hash * 31 + InstallPath.GetHashCode();
        hash = hash * 31 + ToolsPath.GetHashCode();
        hash = hash * 31 + ScriptPackage.GetHashCode();
        // An absent project adds 0. For example, if the first four fields combine to h, a request
        // without a project hashes to h*31.
        hash = hash * 31 + (Project != null ? Project.GetHashCode() : 0);
        return hash;
      }
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdInitScriptExecutionRequest (");
      using (printer.IndentCookie()) {
        printer.Print("scriptPath = "); ScriptPath.PrintEx(printer); printer.Println();
        printer.Print("installPath = "); InstallPath.PrintEx(printer); printer.Println();
        printer.Print("toolsPath = "); ToolsPath.PrintEx(printer); printer.Println();
        printer.Print("scriptPackage = "); ScriptPackage.PrintEx(printer); printer.Println();
        // Project is passed to PrintEx even when it is null.
        printer.Print("project = "); Project.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //contexts
    //threading
    //serializer.Read
    public static CtxReadDelegate<RdInitScriptExecutionRequest> Read = (ctx, reader) =>
    {
      // The order is three strings, then the package, then the project. Write follows the same
      // order, and both must change together.
      var scriptPath = reader.ReadString();
      var installPath = reader.ReadString();
      var toolsPath = reader.ReadString();
      var scriptPackage = RdScriptPackage.Read(ctx, reader);
      // ReadRdProjectNullable is a static field declared below this one. The lambda reads it when
      // it is invoked, not when it is created, so the declaration order does not matter.
      var project = ReadRdProjectNullable(ctx, reader);
      var _result = new RdInitScriptExecutionRequest(scriptPath, installPath, toolsPath, scriptPackage, project);
      return _result;
    };
    
    //serializer.Write
    public static CtxWriteDelegate<RdInitScriptExecutionRequest> Write = (ctx, writer, value) =>
    {
      writer.Write(value.ScriptPath);
      writer.Write(value.InstallPath);
      writer.Write(value.ToolsPath);
      // The package is written through RdScriptPackage's own serializer, so its internal layout is
      // defined by that type.
      RdScriptPackage.Write(ctx, writer, value.ScriptPackage);
      WriteRdProjectNullable(ctx, writer, value.Project);
    };
    
    //virtual serializers
    //custom serializers
    public static CtxReadDelegate<RdProject> ReadRdProjectNullable = RdProject.Read.NullableClass();
    /// <summary>
    /// Read and Write use these wrapped RdProject delegates rather than RdProject.Read and
    /// RdProject.Write directly, so that the optional Project can travel.
    /// </summary>
    public static CtxWriteDelegate<RdProject> WriteRdProjectNullable = RdProject.Write.NullableClass();
  }
}
