/*
 * Models the PowerShell choice as a polymorphic protocol type. It has subclasses for a dotnet tool
 * instance, a user-named executable, no valid instance, and a fallback for kinds this side cannot
 * read. Reading dispatches through Polymorphic, with PSInstance_Unknown.Read given as the fallback
 * reader. Each concrete class serializes only its own fields and has value equality over them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.Plugin.Model.Frontend
{
  /// <summary>The PowerShell that the console runs in: a dotnet tool's, one the user named, or none that works.</summary>
  public abstract class PSInstance
  {
    /// <summary>
    /// The fallback reader is passed in explicitly, so a subtype this side does not recognise
    /// becomes PSInstance_Unknown instead of failing.
    /// </summary>
    public static CtxReadDelegate<PSInstance> Read = Polymorphic<PSInstance>.ReadAbstract(PSInstance_Unknown.Read);
    public static CtxWriteDelegate<PSInstance> Write = Polymorphic<PSInstance>.Write;
  }

  /// <summary>No PowerShell that the console can run in.</summary>
  public sealed class PSNoValidInstance : PSInstance
  {
    /// <summary>
    /// Has no fields, so nothing is read or written.
    /// </summary>
    public new static CtxReadDelegate<PSNoValidInstance> Read = (ctx, reader) => new PSNoValidInstance();
    public new static CtxWriteDelegate<PSNoValidInstance> Write = (ctx, writer, value) => { };
    /// <summary>
    /// Any two PSNoValidInstance objects are equal, which is consistent with the constant hash 0.
    /// </summary>
    public override bool Equals(object obj) => obj is PSNoValidInstance;
    public override int GetHashCode() => 0;
    public override string ToString() => "PSNoValidInstance ()";
  }

  /// <summary>The PowerShell of the dotnet tool, installed globally or for the solution.</summary>
  public sealed class PSToolInstance : PSInstance
  {
    public PSToolInstance(bool isGlobal, [JetBrains.Annotations.NotNull] string executablePath)
    {
      IsGlobal = isGlobal;
      // A null path throws ArgumentNullException, so ExecutablePath is never null after
      // construction.
      ExecutablePath = executablePath ?? throw new ArgumentNullException("executablePath");
    }

    public bool IsGlobal { get; private set; }
    [JetBrains.Annotations.NotNull] public string ExecutablePath { get; private set; }

    /// <summary>
    /// The wire order is the bool, then the path string, and it must match Write.
    /// </summary>
    public new static CtxReadDelegate<PSToolInstance> Read = (ctx, reader) =>
    {
      var isGlobal = reader.ReadBool();
      var executablePath = reader.ReadString();
      return new PSToolInstance(isGlobal, executablePath);
    };
    public new static CtxWriteDelegate<PSToolInstance> Write = (ctx, writer, value) =>
    {
      writer.Write(value.IsGlobal);
      writer.Write(value.ExecutablePath);
    };
    /// <summary>
    /// Uses ordinal string equality on the path, so paths that differ only in case are not equal.
    /// </summary>
    public override bool Equals(object obj) => obj is PSToolInstance other && IsGlobal == other.IsGlobal && ExecutablePath == other.ExecutablePath;
    /// <summary>
    /// Hashes the same two fields that Equals compares.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(IsGlobal, ExecutablePath);
    public override string ToString() => $"PSToolInstance (isGlobal = {IsGlobal}, executablePath = {ExecutablePath})";
  }

  /// <summary>The PowerShell executable that the user named.</summary>
  public sealed class PSCustomInstance : PSInstance
  {
    public PSCustomInstance([JetBrains.Annotations.NotNull] string executablePath)
    {
      ExecutablePath = executablePath ?? throw new ArgumentNullException("executablePath");
    }

    [JetBrains.Annotations.NotNull] public string ExecutablePath { get; private set; }

    /// <summary>
    /// The single path string is the whole payload. A null read from the stream is rejected by the
    /// constructor.
    /// </summary>
    public new static CtxReadDelegate<PSCustomInstance> Read = (ctx, reader) => new PSCustomInstance(reader.ReadString());
    public new static CtxWriteDelegate<PSCustomInstance> Write = (ctx, writer, value) => writer.Write(value.ExecutablePath);
    public override bool Equals(object obj) => obj is PSCustomInstance other && ExecutablePath == other.ExecutablePath;
    /// <summary>
    /// Safe to call without a null check, since the constructor ensures the path is not null.
    /// </summary>
    public override int GetHashCode() => ExecutablePath.GetHashCode();
    public override string ToString() => $"PSCustomInstance (executablePath = {ExecutablePath})";
  }

  /// <summary>A kind of PowerShell instance that only the other side knows.</summary>
  public sealed class PSInstance_Unknown : PSInstance
  {
    /// <summary>
    /// Does not override Equals or GetHashCode, so two unknown instances compare by reference.
    /// </summary>
    public new static CtxReadDelegate<PSInstance_Unknown> Read = (ctx, reader) => new PSInstance_Unknown();
    public new static CtxWriteDelegate<PSInstance_Unknown> Write = (ctx, writer, value) => { };
    public override string ToString() => "PSInstance_Unknown ()";
  }
}
