/*
 * Holds the three localization groups and guards each one with a setter that rejects null. The
 * constructor fills them with fresh default objects through Initalize, which assigns through the
 * property setters and so through SetLocalization's null check.
 */
using Pelravel.Localization.Implementations;
using System;
using System.Runtime.CompilerServices;

namespace Pelravel.Localization
{
    public class Localizer
    {
        GeneralLocalization _general;

        /// <summary>
        /// Common Methods, Locations
        /// </summary>
        public GeneralLocalization General
        {
            get => _general;
            set => SetLocalization(ref _general, value);
        }

        WorkOrderLocalization _workOrder;

        /// <summary>
        /// WorkOrder and Appointment
        /// </summary>
        public WorkOrderLocalization WorkOrder
        {
            get => _workOrder;
            set => SetLocalization(ref _workOrder, value);
        }

        LaborLocalization _labor;

        /// <summary>
        /// Labor (ActualTime)
        /// </summary>
        public LaborLocalization Labor
        {
            get => _labor;
            set => SetLocalization(ref _labor, value);
        }

        public Localizer()
        {
            Initalize(new GeneralLocalization(), new WorkOrderLocalization(), new LaborLocalization());
        }

        /// <summary>
        /// Assigns in the order General, WorkOrder, Labor; a null later in the list throws after
        /// the earlier fields have already been replaced.
        /// </summary>
        public void Initalize(GeneralLocalization general, WorkOrderLocalization workOrder, LaborLocalization labor)
        {
            General = general;
            WorkOrder = workOrder;
            Labor = labor;
        }

        /// <summary>
        /// CallerMemberName fills caller with the property name, so a null set on WorkOrder reports
        /// WorkOrder, along with the type name WorkOrderLocalization, in the message.
        /// </summary>
        private void SetLocalization<T>(ref T fieldToSet, T newValue, [CallerMemberName] string caller = null) where T : class
        {
            var type = typeof(T).Name;

            fieldToSet = newValue ?? throw new ArgumentNullException(nameof(newValue), $"Problem encountered when calling {caller} method. The provided {type} is not valid, please supply a correct value and try again.");
        }
    }
}
