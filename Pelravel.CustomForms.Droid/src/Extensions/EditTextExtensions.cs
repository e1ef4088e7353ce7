/*
 * Edits the input filter array of an EditText to set up length, case, decimal-digit, maximum and
 * minimum filters. Each method reads the current filters into a list and looks up any existing
 * filter of each managed kind. Where a setting asks for one, it swaps that filter for a new
 * instance built from the settings. It then writes the list back with SetFilters, so filters of
 * other types stay in the array.
 */
using Android.Text;
using Android.Widget;

using System.Collections.Generic;
using System.Linq;

using Pelravel.CustomForms.Droid.InputFilters;

namespace Pelravel.CustomForms.Droid.Extensions
{
  public static class EditTextExtensions
  {
    /// <summary>
    /// The two flags decide whether length and case are touched at all. The public overloads pass
    /// true with a given length, or false with 0.
    /// </summary>
    private static void SetInputFilters(this EditText control, int maxLength, bool shouldEnabledMaxLengthMonitoring, CaseSensitivity casing, bool shouldEnableCaseMonitoring)
    {
      var filters = control.GetFilters().ToList();

      var maxLengthFilter = filters.FirstOrDefault(x => x is InputFilterLengthFilter) as InputFilterLengthFilter;
      var caseFilter = filters.FirstOrDefault(x => x is InputFilterAllCaps || x is InputFilterAllLower);

      if (shouldEnabledMaxLengthMonitoring)
      {
        // Only a positive maxLength builds a new length filter. For example, 10 removes the old
        // InputFilterLengthFilter and adds one that caps input at 10 characters.
        if (maxLength > 0)
        {
          filters.Remove(maxLengthFilter);
          maxLengthFilter = new InputFilterLengthFilter(maxLength);
        }
        else
          maxLengthFilter = null;

        if (maxLengthFilter != null)
          filters.Add(maxLengthFilter);
        else
          filters.Remove(maxLengthFilter);
      }
      else if (maxLengthFilter != null)
        filters.Add(maxLengthFilter);

      // With Normal casing or monitoring off, caseFilter is set to null. Removing null does
      // nothing, so the filter already there is kept.
      if (shouldEnableCaseMonitoring && casing != CaseSensitivity.Normal)
      {
        filters.Remove(caseFilter);

        // Only Lowercase and Uppercase reach this switch, because Normal was excluded by the
        // condition above.
        switch (casing)
        {
          case CaseSensitivity.Lowercase:
            caseFilter = new InputFilterAllLower();
            break;
          case CaseSensitivity.Uppercase:
            caseFilter = new InputFilterAllCaps();
            break;
        }
      }
      else
        caseFilter = null;

      if (caseFilter != null)
        filters.Add(caseFilter);
      else
        filters.Remove(caseFilter);

      control.SetFilters(filters.ToArray());
    }

    public static void SetInputFilters(this EditText control, int maxLength, CaseSensitivity casing, bool shouldEnableCaseMonitoring)
    {
      // Length is managed here, so the maxLength argument is applied.
      control.SetInputFilters(maxLength, true, casing, shouldEnableCaseMonitoring);
    }
    public static void SetInputFilters(this EditText control, CaseSensitivity casing, bool shouldEnableCaseMonitoring)
    {
      // Passes 0 with monitoring off, so the length branch above never builds a new filter.
      control.SetInputFilters(0, false, casing, shouldEnableCaseMonitoring);
    }

		/// <summary>
		/// Each non-null setting replaces any existing filter of its type. The new filter gets null
		/// for the separator, so it falls back to the current culture's decimal separator.
		/// </summary>
		public static void SetInputFilters(this EditText control, int? decimalPrecision, double? maxValue, double? minValue, bool allowNegativeNumbers)
		{
			var filters = control.GetFilters().ToList();

			var decimalDigits = filters.FirstOrDefault(x => x is InputFilterDecimalDigits) as InputFilterDecimalDigits;
			var maxFilter = filters.FirstOrDefault(x => x is InputFilterMax) as InputFilterMax;
			var minFilter = filters.FirstOrDefault(x => x is InputFilterMin) as InputFilterMin;

			if (decimalPrecision != null)
			{
				filters.Remove(decimalDigits);
				// The sign rule passed here is also given to the max and min filters built below,
				// so all three agree on negative input.
				decimalDigits = new InputFilterDecimalDigits(decimalPrecision.Value, null, allowNegativeNumbers);
			}
			else
				decimalDigits = null;

			if (decimalDigits != null)
				filters.Add(decimalDigits);
			else
				filters.Remove(decimalDigits);


			if (maxValue != null)
			{
				filters.Remove(maxFilter);
				maxFilter = new InputFilterMax(maxValue.Value, null, allowNegativeNumbers);
			}

			if (maxFilter != null)
				filters.Add(maxFilter);
			else
				filters.Remove(maxFilter);

			if (minValue != null)
			{
				filters.Remove(minFilter);
				minFilter = new InputFilterMin(minValue.Value, null, allowNegativeNumbers);
			}

			if (minFilter != null)
				filters.Add(minFilter);
			else
				filters.Remove(minFilter);

			control.SetFilters(filters.ToArray());
		}

		public static void ClearInputFilters(this EditText control)
    {
      // A null control is ignored. Otherwise every filter is removed, including ones not set by
      // these helpers.
      control?.SetFilters(new IInputFilter[] { });
    }
  }
}
