using System.Runtime.CompilerServices;
using ViewModels.Infos;

namespace ViewModels
{
    /// <summary>
    /// Writes step messages tagged with the calling member, which the compiler fills in through
    /// CallerMemberName. The overloads that take neededVerbosity compare it against Verbosity, and
    /// those without it leave the threshold to the implementation. The view model overloads log a
    /// whole view model, and the overloads that also take TInfo can reach its typed info.
    /// </summary>
    public interface IViewModelLogger
    {
        /// <summary>
        /// Gets the verbosity.
        /// </summary>
        /// <value>The verbosity.</value>
        int Verbosity { get; set; }
        /// <summary>
        /// Log the specified message.
        /// </summary>
        /// <param name="message">The step message.</param>
        /// <param name="caller">The caller automatically passed in.</param>
        void Log(string message, [CallerMemberName]string caller = "");
        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="neededVerbosity">Needed verbosity.</param>
        /// <param name="caller">Caller.</param>
        void Log(string message, int neededVerbosity, [CallerMemberName]string caller = "");
        /// <summary>
        /// Logs the specified view model.
        /// </summary>
        void Log<TView>(TView vm, [CallerMemberName]string caller = "") where TView : IViewModel;
        /// <summary>
        /// Logs the specified view model.
        /// </summary>
        void Log<TView>(TView vm, int neededVerbosity, [CallerMemberName]string caller = "") where TView : IViewModel;
        /// <summary>
        /// Logs the specified view model and info.
        /// </summary>
        void Log<TView, TInfo>(TView vm, [CallerMemberName]string caller = "") where TView : IViewModel<TInfo> where TInfo : IViewInfo;
        /// <summary>
        /// Logs the specified view model and info.
        /// </summary>
        void Log<TView, TInfo>(TView vm, int neededVerbosity, [CallerMemberName]string caller = "") where TView : IViewModel<TInfo> where TInfo : IViewInfo;
    }
}
