/*
 * Maps a method's name parts to those of its async declaration method, which it looks for among
 * earlier session metadata methods. Both Process overloads first ask AsyncMethodUtils for an async
 * name and type, and return early when it yields none. They then share one backward search: the
 * Method overload stores the result on the Method, and the other overload returns it.
 */
using System;
using DPA.Core.Model;
using DPA.Core.Model.Session;
using DPA.Core.Session.Impl;
using DPA.Core.Session.Metadata;
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Monitoring.Services.EventHandlers;

public class AsyncResolver : IAsyncResolver
{
  private readonly ISessionMethods mySessionMethods;
  private static readonly ILogger ourLogger = Logger.GetLogger<AsyncResolver>();

  public AsyncResolver([NotNull] ISessionMethods sessionMethods)
  {
    mySessionMethods = sessionMethods;
  }

  public void Process(int methodIndex, Method method)
  {
    if (!AsyncMethodUtils.TryGetAsyncMethodName(method.NameParts.Name, method.NameParts.NamespaceAndType, out var asyncName, out var asyncNamespaceAndType))
      return;

    var methodNameParts = ProcessInternal(methodIndex, method.NameParts, asyncName, asyncNamespaceAndType);
    // AsyncDeclarationMethod is set only when an async name was derived; otherwise the Method is
    // left as it was.
    method.AsyncDeclarationMethod = new Method(method.Module, methodNameParts);
  }

  public MethodNameParts Process(int methodIndex, MethodNameParts methodNameParts)
  {
    if (!AsyncMethodUtils.TryGetAsyncMethodName(methodNameParts.Name, methodNameParts.NamespaceAndType, out var asyncName, out var asyncNamespaceAndType))
      return methodNameParts;

    return ProcessInternal(methodIndex, methodNameParts, asyncName, asyncNamespaceAndType);
  }

  private MethodNameParts ProcessInternal(int methodIndex, MethodNameParts methodNameParts, string asyncName, string asyncNamespaceAndType)
  {
    // The window holds at most 101 indices, from methodIndex down to methodIndex - 100, clamped at
    // zero; for example, index 30 checks 30 down to 0, and index 250 checks 250 down to 150.
    var minIndex = Math.Max(0, methodIndex - 100);
    
    for (var curIndex = methodIndex; curIndex >= minIndex; --curIndex)
    {
      var method = mySessionMethods.GetMetadataMethod(curIndex);
      if (method.MethodNameParts.NamespaceAndType == asyncNamespaceAndType && method.MethodNameParts.Name == asyncName)
      {
        return method.MethodNameParts;
      }
    }
    
    ourLogger.Warn($"No async for {methodIndex}: {methodNameParts}");
    // When nothing matches, it still returns name parts built from the derived type and name, with
    // an empty third argument.
    return new MethodNameParts(asyncNamespaceAndType, asyncName, string.Empty);
  }
}
