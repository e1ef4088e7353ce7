using System.Collections.Generic;

namespace ViewModels
{
    /// <summary>
    /// Interface for the GroupedPageViewModel class.
    /// </summary>
    public interface IGroupedPageViewModel : IPageViewModel
    {
        /// <summary>
        /// Adds a item to a specific section in this page view model.
        /// </summary>
        /// <param name="section">The section to add the item to.</param>
        /// <param name="itemToAdd">The view model to add to the section.</param>
        /// <typeparam name="TSection"></typeparam>
        /// <typeparam name="TCell"></typeparam>
        void AddToSection<TSection, TCell>(TSection section, TCell itemToAdd) where TSection : ISectionViewModel<TCell> where TCell : ICellViewModel;
        /// <summary>
        /// Adds multiple items to a specific section in this page view model.
        /// </summary>
        /// <param name="section">The section to add the items to.</param>
        /// <param name="itemsToAdd">The view models to add to the section.</param>
        /// <typeparam name="TSection"></typeparam>
        /// <typeparam name="TCell"></typeparam>
        void AddToSection<TSection, TCell>(TSection section, IEnumerable<TCell> itemsToAdd) where TSection : ISectionViewModel<TCell> where TCell : ICellViewModel;
        /// <summary>
        /// Removes a specific item from a section in this page view model.
        /// </summary>
        /// <param name="section">The section to remove the item from.</param>
        /// <param name="itemToRemove">The view model to remove from the section.</param>
        /// <typeparam name="TSection"></typeparam>
        /// <typeparam name="TCell"></typeparam>
        void RemoveFromSection<TSection, TCell>(TSection section, TCell itemToRemove) where TSection : ISectionViewModel<TCell> where TCell : ICellViewModel;
        /// <summary>
        /// Removes multiple specific items from a section in this page view model.
        /// </summary>
        /// <param name="section">The section to remove the items from.</param>
        /// <param name="itemsToRemove">The view models to remove from the section.</param>
        /// <typeparam name="TSection"></typeparam>
        /// <typeparam name="TCell"></typeparam>
        void RemoveFromSection<TSection, TCell>(TSection section, IEnumerable<TCell> itemsToRemove) where TSection : ISectionViewModel<TCell> where TCell : ICellViewModel;
    }

    /// <summary>
    /// Interface for the GroupedPageViewModel generic class.
    /// </summary>
    /// <typeparam name="TCell">The cell view model type the sections have.</typeparam>
    public interface IGroupedPageViewModel<TCell> : IGroupedPageViewModel where TCell : ICellViewModel
    {
        /// <summary>
        /// Adds a cell view model to this page view model.
        /// </summary>
        /// <param name="itemToAdd">The view model to add.</param>
        void AddToSection(TCell itemToAdd);
        /// <summary>
        /// Removes a cell view model from this page view model.
        /// </summary>
        /// <param name="itemToRemove">The view model to remove.</param>
        void RemoveFromSection(TCell itemToRemove);
    }
}
