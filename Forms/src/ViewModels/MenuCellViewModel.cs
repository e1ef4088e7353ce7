/*
 * Menu entries that produce the page to open when selected. The base class builds a page for an
 * assigned IPageViewModel through ViewFactory. The generic subclass instead gets its view model
 * from a delegate on each call and can take a custom page factory. Both fall back to a placeholder
 * page whose label says the feature is not implemented.
 */
using System;
using Common.Helpers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using Common.Factory;

namespace Forms.ViewModels
{
    public class MenuCellViewModel : EntityCellViewModel
    {
        #region Private Members
        private IPageViewModel _viewModel;
        #endregion
        #region Constructor
		public MenuCellViewModel(IAppSettings appSettings, bool enabled = true)
			: base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), appSettings)
        {
            IsEnabled = enabled;
            // The ServiceProWhite resource must exist and be a Color, or this cast throws; it is
            // stored as a hex string.
            TitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProWhite"]).ToHex();

        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Read each time GetPage is called, so a view model assigned after construction is still
        /// used.
        /// </summary>
        public IPageViewModel ViewModel
        {
            get => _viewModel;
            set => SetProperty(ref _viewModel, value);
        }
        #endregion
        #region Public Methods
        public virtual Page GetPage()
        {
            if(_viewModel != null)
            {
                return ViewFactory.CreatePage(_viewModel);
            }
            return new ContentPage { Content = new Label { Text = LLR.Instance.MobileNotImplemented } };
        }
        #endregion
    }



    public class MenuCellViewModel<TPage> : MenuCellViewModel
        where TPage : class, IPageViewModel
    {
        #region Constructor
        public MenuCellViewModel(IAppSettings appSettings, bool enabled = true)
            : base(appSettings, enabled)
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Called once on each GetPage call, so each page gets whatever instance this delegate
        /// returns.
        /// </summary>
        public Func<TPage> GetViewModel { get; set; }
        public Func<TPage, Page> CreatePage { get; set; }
        #endregion
        #region Public Methods
        /// <summary>
        /// Ignores the base ViewModel property. When CreatePage is set, it replaces
        /// ViewFactory.CreatePage&lt;TPage&gt;; without GetViewModel, the placeholder page is
        /// returned.
        /// </summary>
        public override Page GetPage()
        {
            if (GetViewModel != null)
            {
                if (CreatePage != null)
                {
                    return CreatePage(GetViewModel());
                }

                return ViewFactory.CreatePage<TPage>(GetViewModel());
            }

            return new ContentPage { Content = new Label { Text = LLR.Instance.MobileNotImplemented } };
        }
        #endregion
    }
}
