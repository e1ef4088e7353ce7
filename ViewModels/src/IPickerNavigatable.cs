using System;
using Pelravel.Common;
using Pelravel.Localization;
using Pelravel.Common.Models;

namespace ViewModels
{
    /// <summary>
    /// Lets a picker offer navigation from a chosen item to that item's detail form.
    /// </summary>
    public interface IPickerNavigatable
    {
        /// <summary>
        /// Should this view model be displayed or not (set false when using something like non-choice).
        /// </summary>
        bool ShouldDisplay { get; set; }
        /// <summary>
        /// Gets or sets the image navigate.
        /// </summary>
        /// <value>The image navigate.</value>
        string ImageNavigate { get; set; }
        /// <summary>
        /// Gets or sets the page form to navigate to.
        /// </summary>
        /// <value>The page form to navigate to.</value>
        object ItemFormNavigate { get; set; }
        /// <summary>
        /// Gets or sets the action to navigate to detail form for the selected item.
        /// </summary>
        /// <value>The action to navigate.</value>
        Action<object> NavigationAction { get; set; }
        /// <summary>
        /// Determines the right icon to navigate with.
        /// </summary>
        /// <returns>The appropriate image.</returns>
        /// <param name="objectType">The type of object to predict the image.</param>
        string DetermineAppropriateImage(string objectType);
        /// <summary>
        /// Setups the detail functionality.
        /// </summary>
        /// <param name="typeName">The type name of the object to make detail functionality for.</param>
        /// <param name="newId">The id of the object.</param>
        void SetupDetailFunctionality(string typeName, int? newId);
    }
}
