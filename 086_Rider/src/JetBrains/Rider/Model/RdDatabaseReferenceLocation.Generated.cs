/*
 * Abstract base for the location attached to a database-reference request, holding a
 * SuppressReferenceErrors flag set once through the protected constructor. Its static Read and
 * Write go through Polymorphic, which is how the RdAdd* types serialize their Location field
 * without naming a concrete subtype.
 */
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;


// MelbeTra disable all
// @formatter:off

#nullable enable

// MelbeTra disable RedundantNameQualifier

#pragma warning disable 8625
namespace JetBrains.Rider.Model
{
  public abstract class RdDatabaseReferenceLocation
  {
    public static CtxReadDelegate<RdDatabaseReferenceLocation> Read = Polymorphic<RdDatabaseReferenceLocation>.ReadAbstract(RdDatabaseReferenceLocation_Unknown.Read);
    public static CtxWriteDelegate<RdDatabaseReferenceLocation> Write = Polymorphic<RdDatabaseReferenceLocation>.Write;
    
    public bool SuppressReferenceErrors { get; private set; }
    
    protected RdDatabaseReferenceLocation(bool suppressReferenceErrors)
    {
      SuppressReferenceErrors = suppressReferenceErrors;
    }
  }
}
