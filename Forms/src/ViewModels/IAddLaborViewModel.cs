using System;

namespace Forms.ViewModels
{
    /// <summary>
    /// View model for submitting a labor time to the server        
    /// </summary>
    public interface IAddLaborViewModel
    {
        /// <summary>
        /// Both the start and the hours may be null until the user fills them in.
        /// </summary>
        DateTime? StartDateTime { get; set; }
        double? Hours { get; set; }
        int LaborTypeId { get; set; }
        string Summary { get; set; }
    }
}
