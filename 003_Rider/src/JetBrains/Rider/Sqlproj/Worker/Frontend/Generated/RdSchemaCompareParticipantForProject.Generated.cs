/*
 * Represents a participant identified by a ProjectPath, with Name inherited from the base
 * participant. Equality and hashing use both strings, and the wire form is Name followed by
 * ProjectPath.
 */
#pragma warning disable 108
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Collections.Viewable;
using JetBrains.Serialization;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <remarks>
  /// <p>Part of <see cref="RdSchemaCompareParticipant"/></p>
  /// </remarks>
  public sealed class RdSchemaCompareParticipantForProject : RdSchemaCompareParticipant
  {
    /// <summary>
    /// Required; the constructor throws on null.
    /// </summary>
    public string ProjectPath { get; private set; }
    
    //constructor
    public RdSchemaCompareParticipantForProject(
      string projectPath
      , string name
    ) : base(name)
    {
      if (projectPath == null) throw new ArgumentNullException("projectPath");
      ProjectPath = projectPath;
    }
    
    //equals trait
    public override bool Equals(object? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Requires an exact type match, so a project participant never equals a participant of
      // another kind that has the same Name.
      if (other.GetType() != GetType()) return false;
      return Equals((RdSchemaCompareParticipantForProject)other);
    }
    
    public bool Equals(RdSchemaCompareParticipantForProject? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Compares both strings ordinally, which matches the two fields hashed below.
      return ProjectPath == other.ProjectPath && Name == other.Name;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      var hash = 0;
      unchecked
      {
        // Folds in the field hashes as hash*31+h, starting from 0; unchecked lets overflow wrap
        // around instead of throwing.
        hash = hash * 31 + ProjectPath.GetHashCode();
        hash = hash * 31 + Name.GetHashCode();
      }
      return hash;
    }
    
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareParticipantForProject (");
      using (printer.IndentCookie()) {
      printer.Print("projectPath = "); ProjectPath.PrintEx(printer); printer.Println();
      printer.Print("name = "); Name.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    //ToString
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    //static type info
    public static CtxReadDelegate<RdSchemaCompareParticipantForProject> Read = (ctx, reader) => 
    {
      // Name is read before ProjectPath, matching Write, although the constructor takes
      // ProjectPath first.
      var name = reader.ReadString();
      var projectPath = reader.ReadString();
      var res = new RdSchemaCompareParticipantForProject(projectPath,name);
      return res;
    };
    
    public static CtxWriteDelegate<RdSchemaCompareParticipantForProject> Write = (ctx, writer, value) =>
    {
      // The order here must stay Name then ProjectPath, the order Read expects.
      writer.Write(value.Name);
      
      writer.Write(value.ProjectPath);
    };
  }
}
