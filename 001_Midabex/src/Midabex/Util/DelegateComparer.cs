/*
 * Adapts a delegate to IComparer<T>; ComparerDelegateFunction must be set before Compare, which
 * invokes it directly.
 */
using System.Collections.Generic;

namespace Midabex.Util {
  public class DelegateComparer<T> : IComparer<T> {
    public delegate int ComparerDelegate(T x, T y);
    public ComparerDelegate ComparerDelegateFunction;

    public int Compare(T x, T y) {
      return ComparerDelegateFunction( x, y);
    }
  }
}
