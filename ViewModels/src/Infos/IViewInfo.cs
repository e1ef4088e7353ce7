using Pelravel.Localization.Interfaces;
using System.Runtime.CompilerServices;
using System;

namespace ViewModels.Infos
{
    /// <summary>
    /// An interface for a generic view info.
    /// </summary>
    public interface IViewInfo : IDisposable
    {
        /// <summary>
        /// Localization object for the corresponding viewmodel.
        /// </summary>
        /// <value>The localization.</value>
        IViewModelLocalization Localization { get; }
        /// <summary>
        /// Title to be used as a key to look up the localization.
        /// </summary>
        string LocalizationKey { get; set; }
        /// <summary>
        /// Whether or not the view model should have an editable label.
        /// </summary>
        bool IsLabelEditable { get; set; }
        /// <summary>
        /// The sort order associated with this info.
        /// </summary>
        int SortOrder { get; set; }
        /// <summary>
        /// The identifying ID field to allow for sorting
        /// </summary>
        string GroupID { get; set; }
        /// <summary>
        /// True if this view info should be enabled.
        /// </summary>
        bool IsEnabled { get; }
        /// <summary>
        /// Gets the string provided to be compared.
        /// </summary>
        string ComparisonString { get; }
        /// <summary>
        /// Collects all the known information about the info as a string.
        /// </summary>
        /// <returns>The all info.</returns>
        /// <param name="caller">Created By.</param>
        string CollectAllInfo([CallerMemberName] string caller = "");
    }
}
