namespace ViewModels
{
    /// <summary>
    /// Shared by property cell view models and their infos, so either side can turn off change
    /// notification on update.
    /// </summary>
    public interface ITriggerPropertyChanged
    {
        /// <summary>
        /// True if this should fire a property changed event on Update.
        /// </summary>
        bool ShouldFirePropertyChangedOnUpdate { get; set; }
    }
}
