/*
 * Shows one numeric property of a form as a row. The row is a sign button, a number entry, and
 * decrement and increment buttons. The constructor builds these controls and lays them out, then
 * calls SetupBindings. SetupBindings binds each control by property name, and those names resolve
 * against whatever BindingContext the cell gets later. When that context is an
 * INumberPropertyCellViewModel, OnBindingContextChanged attaches the editable grid if the view
 * model is enabled, or a read-only label if it is not.
 */
using Pelravel.CustomForms.IViewModels;
using Xamarin.Forms;

namespace Pelravel.CustomForms.Cells
{
	public class NumberPropertyCell : PropertyCellBase
	{ 
    protected PelravelNumberEntry EntryItem;
    protected Label LabelItem;

    protected PelravelButton MinButton; 
    protected PelravelButton MaxButton;
    protected PelravelButton PosNegButton;
    private Grid CellGrid;
  
    public NumberPropertyCell()
      : base()
    {
			#region EntryItem

			EntryItem = new PelravelNumberEntry
			{
        Keyboard = Keyboard.Numeric,
        TextColor = Color.Black,
        HorizontalOptions = LayoutOptions.FillAndExpand,
			};

        LabelItem = new Label { VerticalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(5, 0, 0, 0) };


			EventToCommandBehavior TextChangedEventBehavior = new EventToCommandBehavior
				{
					EventName = "TextChanged"
				};
			// The behavior's command resolves to ValueCommand on the binding context, alongside
			// the two-way Text binding set in SetupBindings.
			TextChangedEventBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ValueCommand"));
			EntryItem.Behaviors.Add(TextChangedEventBehavior);
			#endregion

			#region Buttons

			int size = 20;
			int width = 54;
			// Starts disabled, and IsDecrementEnabled takes over once a binding context arrives.
			MinButton = new PelravelButton
			{
				Text = "▼",
				FontSize = size,
				IsEnabled = false,
				WidthRequest = width
			};

			MaxButton = new PelravelButton
			{
				Text = "▲",
				FontSize = size,
				WidthRequest = width
			};

			PosNegButton = new PelravelButton
			{
				Text = "±",
				FontSize = size,
				WidthRequest = width
			};


			#endregion

      CellGrid = new Grid
      {
        ColumnDefinitions = new ColumnDefinitionCollection
              {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Auto }
              },
        ColumnSpacing = 4
      };
      // Columns 0, 2 and 3 size to their buttons, and the Star column 1 gives the entry all the
      // remaining width.
      CellGrid.Children.Add(PosNegButton, 0, 0);
      CellGrid.Children.Add(EntryItem, 1, 0);
      CellGrid.Children.Add(MinButton, 2, 0);
      CellGrid.Children.Add(MaxButton, 3, 0);

      SetupBindings();
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();

      INumberPropertyCellViewModel viewModel = BindingContext as INumberPropertyCellViewModel;
      if (viewModel == null)
        return;
      
      // Both views are passed to RemoveView before one is added, so a cell whose context changes
      // shows only the view for the current state.
      RemoveView(this.CellGrid);
      RemoveView(this.LabelItem);

      if (viewModel.IsEnabled)
      {
        AddChild(this.CellGrid);
      }
      else
      {
        // The text is copied, not bound, so the label keeps the value from the moment the context
        // was set.
        LabelItem.Text = viewModel.ValueAsNullable;
        AddChild(this.LabelItem);
      }

    }

    protected sealed override void SetupBindings()
    {
      // The base bindings are set first, then the entry's Min, Max, precision and sign rules come
      // from the view model.
      base.SetupBindings();

      if (EntryItem != null)
      {
        EntryItem.SetBinding(PelravelNumberEntry.AllowNegativeValueProperty, "AllowNegativeValue");
        EntryItem.SetBinding(Entry.TextProperty, "ValueAsNullable", BindingMode.TwoWay);
        EntryItem.SetBinding(PelravelNumberEntry.DecimalPrecisionProperty, "DecimalPrecision");
        EntryItem.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
        EntryItem.SetBinding(PelravelNumberEntry.MaxProperty, "Max");
        EntryItem.SetBinding(PelravelNumberEntry.MinProperty, "Min");
      }

      if (MinButton != null)
      {
        MinButton.SetBinding(VisualElement.IsEnabledProperty, "IsDecrementEnabled");
        // Both stepper buttons share ShowStepper, so they are shown or hidden together.
        MinButton.SetBinding(VisualElement.IsVisibleProperty, "ShowStepper");
        MinButton.SetBinding(Button.CommandProperty, "StepperDecrementCommand");
      }

      if (MaxButton != null)
      {
        MaxButton.SetBinding(VisualElement.IsEnabledProperty, "IsIncrementEnabled");
        MaxButton.SetBinding(VisualElement.IsVisibleProperty, "ShowStepper");
        MaxButton.SetBinding(Button.CommandProperty, "StepperIncrementCommand");
      }

      if (PosNegButton != null)
      {
        PosNegButton.SetBinding(VisualElement.IsVisibleProperty, "ShowPositiveNegative");
        PosNegButton.SetBinding(Button.CommandProperty, "PositiveNegativeCommand");
      }
    }
 
	}
}
