/*
 * A list cell for an inspection line that, on each binding change, styles its fourth line orange
 * and italic when it shows the unable-to-sync text, and adds an info context action when the view
 * model asks for one. That action runs the view model's detail command with the entity id as its
 * parameter.
 */
using Common.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class InspectionLineCell : EntityCell
    {
        protected new InspectionLineCellViewModel BindingContext
        {
            get
            {
                return base.BindingContext as InspectionLineCellViewModel;
            }
            set
            {
                base.BindingContext = value;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The match is against the exact localized text, so the orange italic style applies
            // only when Line4 holds that string.
            if(Line4.Text == LLR.Instance.UnableToSyncInspection)
            {
                Line4.TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"];
                Line4.FontAttributes = FontAttributes.Italic;
            }

            var contextAction = GetInfoItem(BindingContext);

            if (contextAction != null)
            {
                AddContextAction(contextAction);
            }
        }

        /// <summary>
        /// Returns null when the context is not an inspection line view model or the flag is off,
        /// so the caller adds no action.
        /// </summary>
        private MenuItem GetInfoItem(InspectionLineCellViewModel context)
        {
            if (context == null || context.ShouldDisplayInfoContextButton == false)
            {
                return null;
            }

            return new MenuItem()
            {
                Command = context.DetailCommand,
                CommandParameter = context.EntityId,
                Icon = ImagesHelper.Instance.InfoMenu,
                Text = LLR.Instance.MobileDetails
            };
        }
    }
}
