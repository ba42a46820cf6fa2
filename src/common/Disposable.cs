/*
 * Base for one-time cleanup: Dispose calls DisposeImpl(true) at most once, and ThrowIfDisposed
 * lets members reject later use, naming the object by GetObjectName.
 */
namespace ralrofen.common
{
  using System;

  /// <summary>
  /// Runs DisposeImpl once, however often Dispose is called.
  /// </summary>
  public abstract class Disposable : IDisposable
  {
    private bool _isDisposed;

    public void Dispose()
    {
      if (!_isDisposed)
      {
        // Set before DisposeImpl runs, so if it throws or calls Dispose again, it is not run
        // twice.
        _isDisposed = true;
        DisposeImpl(true);
      }
    }

    protected void ThrowIfDisposed()
    {
      if (_isDisposed) throw new ObjectDisposedException(GetObjectName());
    }

    protected abstract void DisposeImpl(bool isDisposing);

    protected abstract string GetObjectName();
  }
}
