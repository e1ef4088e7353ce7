using ViewModels.Infos;
using System;

namespace ViewModels
{
    /// <summary>
    /// The base interface that the ViewModel class is based on.
    /// Each class is a view model that represents a view's information.
    /// </summary>
    public interface IViewModel : IDisposable
    {
        /// <summary>
        /// Gets the title that displays for this view model.
        /// </summary>
        /// <value>The title of this view model.</value>
        /// <remarks>
        /// This serves as a replacement for "ToString" for view models.
        /// </remarks>
        string Title { get; }
        /// <summary>
        /// Gets the icon that displays for this view model.
        /// </summary>
        /// <value>The icon.</value>
        string Icon { get; set; }
        /// <summary>
        /// True if this view model should it's enabled.
        /// </summary>
        bool IsEnabled { get; set; }
        /// <summary>
        /// Sets the group I.
        /// </summary>
        string GroupID { get; set; }
        /// <summary>
        /// Sets the sort order.
        /// </summary>
        int SortOrder { get; set; }
        /// <summary>
        /// True if the title of this view model can be edited.
        /// </summary>
        bool IsTitleEditable { get; set; }
        /// <summary>
        /// Gets or sets the title which will always resolve to the value 
        /// in the V V Key col in messageResource.csv default is Property Cell
        /// DataBind to Labels so they can handle the value wait until the new Label is displayed to change the value of the label
        /// </summary>
        string LocalizationKey { get; set; }
        /// <summary>
        /// Sets the title of the view model.
        /// </summary>
        void SetTitle(string title);
        /// <summary>
        /// Sets the title of the view model to the localized value.
        /// </summary>
        void SetTitleLocalized(string key = null);
        /// <summary>
        /// Check if the innerText is found in the info.
        /// </summary>
        /// <returns>True if it is found, false otherwise.</returns>
        /// <param name="innerString">The string to look for.</param>
        bool InfoContainsString(string innerString);
    }

    /// <summary>
    /// A interface for a ViewModel of a specific Info type.
    /// </summary>
    /// <typeparam name="T">The IViewInfo type.</typeparam>
    public interface IViewModel<T> : IViewModel where T : IViewInfo
    {
        /// <summary>
        /// The general cell information
        /// </summary>
        T Info { get; }
    }
}
