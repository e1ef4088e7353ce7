/*
 * An input filter that replaces the inserted text with the whole source lower-cased by
 * current-culture rules, returned as a Java string.
 */
using System;
using Android.Runtime;
using Android.Text;
using Java.Lang;

using Pelravel.CustomForms.Droid.Extensions;

namespace Pelravel.CustomForms.Droid.InputFilters
{
  public class InputFilterAllLower : Java.Lang.Object, IInputFilter
  {
    private DateTime _lastUpdated;
    public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
    {
      var allLower = source.ToString().ToLower();
      return allLower.ToNative();
    }
  }
}
