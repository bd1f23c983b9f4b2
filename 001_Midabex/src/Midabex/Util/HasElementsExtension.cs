/*
 * Counting helpers for any IEnumerable that walk an enumerator instead of building a collection.
 */
using System.Collections.Generic;

namespace Midabex.Util
{
  public static class HasElementsExtension {
    public static bool HasElements<T>(this IEnumerable<T> t) {
      return t.GetEnumerator().MoveNext();
    }

    public static bool HasAtLeast<T>(this IEnumerable<T> l, int cuantos) {
      var e = l.GetEnumerator();
      while (cuantos > 0 && e.MoveNext()) cuantos--;
      return cuantos <= 0;
    }

    public static int NumElems<T>(this IEnumerable<T> l) {
      var e = l.GetEnumerator();
      int cuantos = 0;
      while (e.MoveNext()) cuantos++;
      return cuantos;
    }
  }
}
