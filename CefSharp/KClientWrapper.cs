/*
 * Stores a caller-supplied RenderClientAdapter pointer and follows the standard IDisposable
 * pattern.
 */
using CefSharp.Internals;
using System;

namespace CefSharp
{
  public class KClientWrapper : IDisposable
  {
    private unsafe RenderClientAdapter* _clientAdapter;

    public unsafe KClientWrapper(RenderClientAdapter* c)
    {
      _clientAdapter = c;
    }

    private void ReleaseClient()
    {
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
        ReleaseClient();
    }

    public void Dispose()
    {
      Dispose(true);
      // Skips finalization, including any a subclass declares, once disposal has run.
      GC.SuppressFinalize(this);
    }
  }
}
