/*
 * Abstract base for form cells built on a two-row grid. A red required strip spans both rows in a
 * fixed 10-unit column, the title sits in row 0, and content added through AddChild goes to row 1.
 * In developer mode the cell registers with EditHelper and an auto column for the dirty image is
 * inserted, which moves content to column 2. The title and dirty image come from the shared
 * ConcreteLabelEditable. Each binding context change refreshes them and removes label editing for
 * view models whose title is not editable.
 */
using System;
using Xamarin.Forms;
using Common.Helpers;
using Forms.Helpers;
using ViewModels;
using Forms.ViewModels;

namespace Forms.Controls
{
  public abstract class CustomCellBase : Pelravel.CustomForms.PelravelViewCell, ILabelEditableCell, IEditableCell, IDisposable
  {

    #region Data Members

    protected const int DefaultControlHeight = 35;

    protected Grid ViewLayout;

    /// <summary>
    /// Spans both rows of the first column and starts hidden.
    /// </summary>
    protected BoxView RequiredBox;

    public Image DirtyImage
    {
      get
      {
        return cle.DirtyImage;
      }
      set
      {
        cle.DirtyImage = value;
      }
    }

    public Label DisplayName
    {
      get
      {
        return cle.DisplayName;
      }
      set
      {
        cle.DisplayName = value;
      }
    }

    protected bool IsDisposed { get; private set; } = false;

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Queued to the main thread like the header cell's cleanup. Unlike there, children are cleared
    /// for both values of isDisposing.
    /// </summary>
    protected void Dispose(bool isDisposing)
    {
      Device.BeginInvokeOnMainThread(() =>
      {
        if (!IsDisposed)
        {
          if (ViewLayout != null)
          {
            ViewLayout.Children.Clear();
          }
          cle?.Dispose();
          RequiredBox = null;
          ViewLayout = null;
          IsDisposed = true;
        }
      });
    }

    public bool IsLabelEditRegistered { get; set; }

    public bool IsFieldVisibilitySettingEditRegistered { get; set; }

    /// <summary>
    /// Both properties are read in this base constructor. An override therefore runs before the
    /// subclass constructor, and must not rely on subclass fields.
    /// </summary>
    protected virtual bool AllowLabelEditing { get; set; } = true;
    protected virtual bool AllowFieldVisibilityEditing => false;

    #endregion Data Members

    /// <summary>
    /// Column that AddChild targets: 1 in the standard grid, 2 once CreateEnhancedGrid has run.
    /// </summary>
    protected int _childColumnDestination = 1;

    private ConcreteLabelEditable cle = new ConcreteLabelEditable();

    protected CustomCellBase()
    {
      // RequiredBox and DisplayName must exist before either grid builder runs, because both
      // builders add them.
      RequiredBox = new BoxView
      {
        Color = (Color)MobileApp.CurrentApp.Resources["ServiceProRed"],
        VerticalOptions = LayoutOptions.FillAndExpand,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        IsVisible = false
      };

      DisplayName = new Label
      {
        Margin = new Thickness(10, 10, 10, 10),
        VerticalTextAlignment = TextAlignment.Start,
        FontSize = 16,
        HorizontalOptions = DependencyManager.GetSetting<bool>(x => x.DisplayAdditionalSettingsOptions) ? LayoutOptions.Start : LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.StartAndExpand,
        LineBreakMode = LineBreakMode.WordWrap
      };

      if (SettingsAbstraction.Instance.DeveloperModeEnabled)
      {
        // Registers this CustomCellBase object object for inspection within
        // the EditHelper singleton.
        EditHelper.Instance.RegisterEditing(this, AllowLabelEditing, AllowFieldVisibilityEditing);

        CreateEnhancedGrid();
      }
      else
      {
        CreateStandardGrid();
      }

      View = ViewLayout;
    }

    /// <summary>
    /// Places the view in row 1, under the title, in the current content column.
    /// </summary>
    protected virtual void AddChild(View view)
    {
      view.Margin = new Thickness(10, 0, 10, 10);
      ViewLayout.Children.Add(view, _childColumnDestination, 1);
      ViewLayout.IsClippedToBounds = true;
    }

    protected void RemoveView(View view = null)
    {
      // With no argument, removes the third child in insertion order, which in the standard grid
      // is the first view added through AddChild. With no layout, nothing is removed.
      View viewToRemove = view ?? ViewLayout?.Children[2];
      if (viewToRemove != null)
        ViewLayout.Children.Remove(viewToRemove);
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();

      // we do not use CustomCellBase for these, so we don't need to set the key
      if (BindingContext is InspectionQuestionResultViewModel || BindingContext is InspectionResultViewModel)
        return;

      // A context that is not an ICellViewModel gives null here. RefreshKey then falls back to
      // BindingContext cast to IViewModel.
      ICellViewModel ivm = (BindingContext as ICellViewModel);
      RefreshKey(ivm);

      if (ivm != null)
      {
        // Only label editing is dropped; any field-visibility registration stays.
        if (!ivm.IsTitleEditable)
          EditHelper.Instance.UnregisterEditing(this, disableLabelEditing: true, disableFieldVisibilitySettingsEditing: false);
      }
    }

    public string GetKey(global::ViewModels.IViewModel bc = null)
    {
      return cle.GetKey(bc ?? BindingContext as global::ViewModels.IViewModel);
    }

    public void RefreshKey(global::ViewModels.IViewModel bc = null)
    {
      cle.RefreshKey(bc ?? BindingContext as global::ViewModels.IViewModel);
    }

    /// <summary>
    /// Creates the enhanced grid.
    /// </summary>
    protected virtual void CreateEnhancedGrid()
    {
      // Set before the standard grid is built. The grid's two columns are then replaced with
      // three, and its children are cleared and re-added with the pencil in column 1.
      _childColumnDestination = 2;

      CreateStandardGrid();

      ViewLayout.ColumnDefinitions = new ColumnDefinitionCollection
      {
        new ColumnDefinition { Width = 10 },
        new ColumnDefinition { Width = GridLength.Auto },
        new ColumnDefinition { Width = GridLength.Star },
      };

      ViewLayout.Children.Clear();

      // Spans column 0 and rows 0–1, the same as in the standard grid.
      ViewLayout.Children.Add(RequiredBox, 0, 1, 0, 2);
      ViewLayout.Children.Add(DirtyImage, 1, 2, 0, 2);
      ViewLayout.Children.Add(DisplayName, 2, 0);
    }

    /// <summary>
    /// Creates the standard grid.
    /// </summary>
    protected virtual void CreateStandardGrid()
    {
      //UWP Clicking Activation
      if (Device.RuntimePlatform == "UWP")
      {
        // The UWP grid differs only in its explicit transparent background, which the platform
        // comment ties to click activation.
        ViewLayout = new Grid
        {
          RowSpacing = 0,
          ColumnSpacing = 0,
          Padding = 0,
          Margin = 0,
          InputTransparent = false,
          BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"],
          RowDefinitions = new RowDefinitionCollection
      {
        new RowDefinition { Height = GridLength.Auto },
        new RowDefinition { Height = GridLength.Auto }
      },
          ColumnDefinitions = new ColumnDefinitionCollection
      {
        new ColumnDefinition { Width = 10 },
        new ColumnDefinition { Width = GridLength.Star }
      }
        };
      }
      else
      {
        ViewLayout = new Grid
        {
          RowSpacing = 0,
          ColumnSpacing = 0,
          Padding = 0,
          Margin = 0,
          InputTransparent = false,
          RowDefinitions = new RowDefinitionCollection
      {
        new RowDefinition { Height = GridLength.Auto },
        new RowDefinition { Height = GridLength.Auto }
      },
          ColumnDefinitions = new ColumnDefinitionCollection
      {
        new ColumnDefinition { Width = 10 },
        new ColumnDefinition { Width = GridLength.Star }
      }
        };
      }

      // Standard layout: the required strip takes column 0 across both rows, and the title takes
      // column 1, row 0.
      ViewLayout.Children.Add(RequiredBox, 0, 1, 0, 2);
      ViewLayout.Children.Add(DisplayName, 1, 0);
    }
  }
}
