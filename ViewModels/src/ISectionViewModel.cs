using ViewModels.Infos;
using System.Windows.Input;

namespace ViewModels
{
    /// <summary>
    /// Interface for the SectionViewModel class.
    /// </summary>
    public interface ISectionViewModel : ICellViewModel
    {
        /// <summary>
        /// Gets or sets if the section should be collapsed or not.
        /// </summary>
        /// <value>True or false.</value>
        bool IsCollapsed { get; set; }
        /// <summary>
        /// Gets or sets the command executed when the section collapses.
        /// </summary>
        /// <value>The collapse command.</value>
        ICommand CollapseCommand { get; set; }
        /// <summary>
        /// Gets if the primary command can be executed.
        /// </summary>
        /// <value>True or false.</value>
        bool CanExecutePrimary { get; }
        /// <summary>
        /// Gets or sets the section header's primary command.
        /// </summary>
        /// <value>The primary command.</value>
        ICommand PrimaryCommand { get; set; }
        /// <summary>
        /// Gets or sets the section header's secondary command icon.
        /// </summary>
        /// <value>The secondary icon.</value>
        string SecondaryIcon { get; set; }
        /// <summary>
        /// Gets or sets the command executed when secondary icon is pressed.
        /// </summary>
        /// <value>The secondary command.</value>
        ICommand SecondaryCommand { get; set; }
        /// <summary>
        /// Gets if the exeucte secondary command can be executed.
        /// </summary>
        /// <value>True or false.</value>
        bool CanExecuteSecondary { get; }

        /// <summary>
        /// Gets the info for this section.
        /// </summary>
        /// <returns>The section info.</returns>
        object GetSectionInfo();
        /// <summary>
        /// Gets the info for this section.
        /// </summary>
        /// <returns>The section info.</returns>
        TResultInfo GetSectionInfo<TResult, TResultInfo>() where TResultInfo : ISectionInfo<TResult>;
    }

    /// <summary>
    /// A section whose cells can be added, removed and looked up.
    /// </summary>
    public interface ISectionViewModel<TCell> : ISectionViewModel, ICollectionViewModel<TCell> where TCell : ICellViewModel
    {
    }

    /// <summary>
    /// Interface for the SectionViewModel class.
    /// </summary>
    public interface ISectionViewModel<TCell, TInfo> : ISectionViewModel<TCell>, ICollectionViewModel<TCell, TInfo>
        where TCell : ICellViewModel
        where TInfo : ISectionInfo<TCell>
    {
    }
}
