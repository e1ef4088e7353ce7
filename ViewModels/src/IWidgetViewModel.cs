using System;
using System.Windows.Input;
using ViewModels.Infos;

namespace ViewModels
{
    /// <summary>
    /// Interface for the WidgetViewModel class.
    /// </summary>
    public interface IWidgetViewModel : ICellViewModel, IAsyncViewModel, IPeriodicViewModel
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name associated with this widget.</value>
        string WidgetName { get; set; }
        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        WidgetSize Size { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:ViewModels.IWidgetViewModel"/> can be tapped.
        /// </summary>
        /// <value><c>true</c> if tap enabled; otherwise, <c>false</c>.</value>
        bool TapEnabled { get; set; }
        /// <summary>
        /// Gets or sets the command executed when the widget tapped.
        /// </summary>
        /// <value>The tap command.</value>
        ICommand TapCommand { get; set; }
        /// <summary>
        /// Event triggered when the widget starts loading content.
        /// </summary>
        event EventHandler StartedLoading;
        /// <summary>
        /// Event triggered when the widget starts loading content.
        /// </summary>
        void OnStartedLoading(EventArgs args);
        /// <summary>
        /// Event triggered when the widget completes loading content.
        /// </summary>
        event EventHandler CompletedLoading;
        /// <summary>
        /// Event triggered when the widget completes loading content.
        /// </summary>
        void OnCompletedLoading(EventArgs args);
    }

    /// <summary>
    /// Interface for the WidgetViewModel generic class.
    /// </summary>
    /// <typeparam name="T">The model the widget represents.</typeparam>
    /// <typeparam name="TInfo">The type of the info for this cell view model.</typeparam>
	public interface IWidgetViewModel<T, TInfo> : ICellViewModel<TInfo>, IWidgetViewModel where TInfo : ICellInfo
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data represented by this widget.</value>
        T Data { get; set; }
    }

    /// <summary>
    /// The size of the widget.
    /// </summary>
    public enum WidgetSize
    {
        /// <summary>
        /// Used by WidgetViewModel, which also runs as a periodic, asynchronous cell. Its
        /// StartedLoading and CompletedLoading events bracket each content load, and a loading
        /// indicator depends on them being raised in pairs. The size chooses the widget's footprint
        /// in the layout.
        /// </summary>
        Normal,
        /// <summary>
        /// Wider than Normal.
        /// </summary>
        Wide,
        /// <summary>
        /// Taller than Normal.
        /// </summary>
        Tall,
        /// <summary>
        /// Both wider and taller than Normal.
        /// </summary>
        Large
    }
}
