using System;

using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// A command that runs an action, always executable.
    /// </summary>
    public class RelayCommand : Command
    {
        public RelayCommand(Action execute) : base(execute)
        {
        }
    }
}
