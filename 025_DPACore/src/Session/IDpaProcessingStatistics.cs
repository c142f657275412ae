/*
 * Declares six processing phases, each opened as a scope that the caller closes by disposing the
 * returned IDisposable.
 */
using System;

namespace DPA.Core.Session
{
  public interface IDpaProcessingStatistics
  {
    IDisposable ProcessingThread();
    
    IDisposable ModuleOutdating();
    
    IDisposable IlCacheUpdating();
    
    IDisposable AsyncMethodOwnerResolver();
    
    IDisposable Loading();
    
    IDisposable Cleaning();
  }
}
