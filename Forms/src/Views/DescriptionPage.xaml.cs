/*
 * Fills the title and description labels from whichever of three result view models is the binding
 * context, each time that context changes. The checks run in order, so a later match overwrites an
 * earlier one, and a null or unmatched context leaves the labels unchanged.
 */
using Forms.ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DescriptionPage
	{
		public DescriptionPage()
		{
			InitializeComponent ();
		}

		public DescriptionPage(ListViewCachingStrategy cachingStrategy) : this() { }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			var viewModel = BindingContext as InspectionSectionResultViewModel;
			if (viewModel != null)
			{
				TitleLabel.Text = viewModel.Title;
				DescriptionLabel.Text = viewModel.Subtitle;
			}

            var Qviewmodel = BindingContext as InspectionQuestionResultViewModel;
            if (Qviewmodel != null)
            {
                TitleLabel.Text = Qviewmodel.Title;
                DescriptionLabel.Text = Qviewmodel.Subtitle;
            }

            var viewPage = BindingContext as InspectionPageResultViewModel;
            if (viewPage != null)
            {
                // Page results use their label and notes instead of a title and subtitle.
                TitleLabel.Text = viewPage.PageLabel;
                DescriptionLabel.Text = viewPage.PageNotes;
            }
        }
	}
}
