/*
 * Extension methods build Appointment cell view models, with or without ordering, by passing the
 * appointment and its visibility settings unchanged to an IAppointmentFieldProvider resolved from
 * the Xamarin.Forms DependencyService.
 */
using Forms.FieldProviders;
using Forms.Providers;
using System;
using Xamarin.Forms;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Models.Generated;
using Common.Helpers;

namespace Forms.Extensions
{
    public static class ModelExtensions
    {
        /// <summary>
        /// Resolved once during static initialization, so an implementation must be registered
        /// before either extension method is first used.
        /// </summary>
        private static readonly IAppointmentFieldProvider Provider = DependencyService.Get<IAppointmentFieldProvider>();
   
        public static async Task<IEnumerable<IPropertyCellViewModel>> CellViewModelsWithOrder(this Appointment obj,
            List<FieldVisibilitySettings> visibilitySettings)
        {
            return await Provider.GetCellViewModelsWithOrder(obj,visibilitySettings);
        }

        public static async Task<IEnumerable<IPropertyCellViewModel>> CellViewModelsWithoutOrder(this Appointment obj,
            List<FieldVisibilitySettings> visibilitySettings)
        {
            return await Provider.GetCellViewModelsWithoutOrder(obj, visibilitySettings);
        }
    }
}
