using System.Windows.Input;

using Common.Helpers;
using Common.Models;

using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// An inventory item the user has added in the add-inventory list, with the quantity to add
    /// (one at first); minus stops at one.
    /// </summary>
    public class AddedInventoryCellViewModel : InventoryCellViewModel
    {
        private double _quantity = 1;
        private ICommand _plusCommand;
        private ICommand _minusCommand;

        public AddedInventoryCellViewModel(InventoryWarehouseData data, IAppSettings appSettings) : base(data, appSettings)
        {
        }

        public double Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        public ICommand PlusCommand => _plusCommand ?? (_plusCommand = new Command(() => Quantity++));

        public ICommand MinusCommand => _minusCommand ?? (_minusCommand = new Command(() => Quantity = Quantity > 1 ? Quantity - 1 : 1));
    }
}
