using System;

// This needs to be added for Editext input filters.
using Java.Lang;

namespace Pelravel.CustomForms.Droid.Extensions
{
  public static class StringExtensions
  {
    /// <summary>
    /// Wraps a .NET string as a Java string so it can be returned as an ICharSequence from an input
    /// filter.
    /// </summary>
    public static Java.Lang.String ToNative(this string value)
    {
      return new Java.Lang.String(value);
    }
  }
}
