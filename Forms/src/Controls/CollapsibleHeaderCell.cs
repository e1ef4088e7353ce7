/*
 * A list header cell that shows a bold title, a right-aligned extra label and two icon buttons,
 * and swaps its background colour when Collapsed changes. The buttons bind to the binding
 * context's Icon/SecondaryIcon text, CanExecutePrimary/CanExecuteSecondary visibility and
 * PrimaryCommand/SecondaryCommand. The title label and the dirty pencil image are held by a
 * ConcreteLabelEditable helper, which CustomCellBase also uses. Each binding context change makes
 * that helper copy the view model's title into the label and show the pencil when its localization
 * key is dirty. In developer mode the cell registers with EditHelper, and its grid gains a
 * leftmost column for the pencil image.
 */
using System;
using Common.Helpers;
using Forms.Helpers;
using Xamarin.Forms;

namespace Forms.Controls
{
  /// <summary>
  /// Collapsible header cell.
  /// </summary>
  public class CollapsibleHeaderCell : ViewCell, ILabelEditableCell, IEditableCell
  {
    #region Data members

    /// <summary>
    /// Collapsed bindable property.
    /// </summary>
    public static readonly BindableProperty CollapsedProperty =
      BindableProperty.Create(
        nameof(Collapsed),
        typeof(bool),
        typeof(CollapsibleHeaderCell),
        false,
        BindingMode.TwoWay,
        null,
        OnCollapsedChanged);

    /// <summary>
    /// Created by a field initializer, so it exists before the constructor body assigns DisplayName
    /// through it. Its DirtyImage exists only in developer mode, and GenerateGrid adds the image
    /// only under the same condition.
    /// </summary>
    private ConcreteLabelEditable cle = new ConcreteLabelEditable();

    /// <summary>
    /// Protected so that an override of GenerateGrid can place these controls in its own layout.
    /// </summary>
    protected Label _extraText;
    protected FAPelravelButton _primaryButton;
    protected FAPelravelButton _secondaryButton;
    protected Grid _gridLayout;

    /// <summary>
    /// Gets or sets the tap gesture reconizers.
    /// </summary>
    /// <value>The tap gesture reconizers.</value>
    public TapGestureRecognizer LabelTap;
    /// <summary>
    /// Neither tap recognizer is assigned anywhere in this class.
    /// </summary>
    public TapGestureRecognizer SectionTap;

    /// <summary>
    /// Forwards to the helper so that the label placed in the grid is the same one the helper's
    /// RefreshKey writes the title into.
    /// </summary>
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

    public bool IsLabelEditRegistered { get; set; }
    
    public bool IsFieldVisibilitySettingEditRegistered { get; set; }

    #endregion Data members

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Forms.Controls.CollapsibleHeaderCell"/> class.
    /// </summary>
    public CollapsibleHeaderCell()
    {
      // Only the family of this font is used; both labels set their size to 16 separately.
      Font bold = Font.SystemFontOfSize(NamedSize.Large, FontAttributes.Bold);

      DisplayName = new Label
      {
        FontSize = 16,
        FontFamily = bold.FontFamily,
        FontAttributes = FontAttributes.Bold,
        VerticalOptions = LayoutOptions.Center,
        VerticalTextAlignment = TextAlignment.Center
      };

      _extraText = new Label
      {
        FontSize = 16,
        FontFamily = bold.FontFamily,
        FontAttributes = FontAttributes.Bold,
        VerticalOptions = LayoutOptions.Center,
        VerticalTextAlignment = TextAlignment.Center,
        HorizontalTextAlignment = TextAlignment.End
      };
      // Both buttons read their colours from application resources by key. Only the third platform
      // argument is light gray rather than transparent, so on one platform alone the buttons get a
      // visible fill and border.
      _primaryButton = new FAPelravelButton
      {
        FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)),
        VerticalOptions = LayoutOptions.Center,
        CornerRadius = 0,
        BackgroundColor = DeviceHelper.OnPlatform((Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProLightGray"]),
        BorderColor = DeviceHelper.OnPlatform((Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProLightGray"]),
        WidthRequest = 50,
        TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]
      };
      _secondaryButton = new FAPelravelButton
      {
        FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)),
        VerticalOptions = LayoutOptions.Center,
        CornerRadius = 0,
        BackgroundColor = DeviceHelper.OnPlatform((Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProLightGray"]),
        BorderColor = DeviceHelper.OnPlatform((Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProLightGray"]),
        WidthRequest = 50,
        TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]
      };

      // The labels and buttons must already exist at this point, because GenerateGrid adds them as
      // children. GenerateGrid is virtual and called from this constructor, so an override runs
      // before any subclass constructor body.
      _gridLayout = GenerateGrid();

      View = _gridLayout;

      // These bindings resolve against the cell's BindingContext. Each button hides itself while
      // its CanExecute property is false.
      _primaryButton.SetBinding(Button.TextProperty, new Binding("Icon"));
      _primaryButton.SetBinding(Button.IsVisibleProperty, new Binding("CanExecutePrimary"));
      _primaryButton.SetBinding(Button.CommandProperty, new Binding("PrimaryCommand"));

      _secondaryButton.SetBinding(Button.TextProperty, new Binding("SecondaryIcon"));
      _secondaryButton.SetBinding(Button.IsVisibleProperty, new Binding("CanExecuteSecondary"));
      _secondaryButton.SetBinding(Button.CommandProperty, new Binding("SecondaryCommand"));

      // The hook is called last, after View is set and the bindings exist.
      ImplementedCollapsibleTapGestures();
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Gens the grid.
    /// </summary>
    /// <returns>The new grid.</returns>
    protected virtual Grid GenerateGrid()
    {
      // Four base columns: title and extra text each get one equal star share, and the two buttons
      // size to their content. Only the right padding varies by platform.
      Grid grid = new Grid
      {
        HeightRequest = 60,

        BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBarBackgroundColor"],
        ColumnSpacing = 10,
        RowSpacing = 0,
        Padding = new Thickness(10, 0, DeviceHelper.OnPlatform(0, 10, 5), 0),

        ColumnDefinitions = new ColumnDefinitionCollection 
        {
          new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
          new ColumnDefinition {Width = GridLength.Star},
          new ColumnDefinition {Width = GridLength.Auto},
          new ColumnDefinition {Width = GridLength.Auto},
        },
        Resources = new ResourceDictionary
        {
          (Style)MobileApp.CurrentApp.Resources["GroupHeaderStyle"],
          (Style)MobileApp.CurrentApp.Resources["GroupHeaderPelravelButtonStyle"],
          (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
        }
      };

      int currentColumn = 0;

      // In developer mode an auto column is inserted at index 0, making five columns, and every
      // control shifts right by one. For example, the pencil goes to 0, the title to 1, the extra
      // text to 2 and the buttons to 3 and 4. Otherwise the title takes 0 and the buttons take 2
      // and 3.
      if (SettingsAbstraction.Instance.DeveloperModeEnabled)
      {
        // Register this cell for editing within the edit helper.
        EditHelper.Instance.RegisterEditing(this, true, true);

        // insert the leftmost dirty image column.
        grid.ColumnDefinitions.Insert(0, new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});

        grid.Children.Add(DirtyImage, currentColumn++, 0);
      }

      grid.Children.Add(DisplayName, currentColumn++, 0);
      grid.Children.Add(_extraText, currentColumn++, 0);
      grid.Children.Add(_primaryButton, currentColumn++, 0);
      grid.Children.Add(_secondaryButton, currentColumn++, 0);

      return grid;
    }

    /// <summary>
    /// Raises the collapsed changed event.
    /// </summary>
    /// <param name="bindable">The bindable.</param>
    /// <param name="oldvalue">The oldvalue.</param>
    /// <param name="newValue">The new value.</param>
    private static void OnCollapsedChanged(BindableObject bindable, object oldvalue, object newValue)
    {
      // A bindable of another type yields null and leaves the background unchanged. The collapsed
      // colour is looked up before that check either way.
      var cell = bindable as CollapsibleHeaderCell;
      var collapsColor = (Color)MobileApp.CurrentApp.Resources["ServiceProSearchGray"];
      if (cell != null)
        cell.View.BackgroundColor = (bool)newValue
          ? collapsColor
          : (Color)MobileApp.CurrentApp.Resources["DefaultBarBackgroundColor"];
    }

    /// <summary>
    /// The finalizer unregisters the cell from EditHelper itself, because Dispose(false) does not.
    /// </summary>
    ~CollapsibleHeaderCell()
    {
      // Unregister this cell for inspection.
      EditHelper.Instance.UnregisterEditing(this);

      Dispose(false);
    }

    #region IDisposable implementation

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
    protected bool IsDisposed { get; private set; }

    /// <summary>
    /// Releases all resources used by this <see cref="Forms.Controls.CollapsibleHeaderCell"/> object.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases all resources used by this <see cref="Forms.Controls.CollapsibleHeaderCell"/> object.
    /// </summary>
    /// <param name="isDisposing">If set to <c>true</c> is disposing.</param>
    protected void Dispose(bool isDisposing)
    {
      // The whole cleanup is queued to the main thread, so Dispose returns before it runs and
      // IsDisposed stays false until then. The IsDisposed check keeps a second queued run from
      // repeating the work.
      Device.BeginInvokeOnMainThread(() =>
      {
        if (!IsDisposed)
        {
          // Children are cleared only on an explicit Dispose; the finalizer path skips that step
          // but still nulls the fields.
          if (_gridLayout != null && isDisposing)
          {
            _gridLayout.Children.Clear();
          }
          // Disposing the helper removes its label-editing registration and drops its label and
          // image references.
          cle?.Dispose();

          _primaryButton = null;
          _secondaryButton = null;
          _extraText = null;
          _gridLayout = null;

          IsDisposed = true;
        }
      });
    }

    #endregion IDisposable implementation

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Forms.Controls.CollapsibleHeaderCell"/> is collapsed.
    /// </summary>
    /// <value><c>true</c> if collapsed; otherwise, <c>false</c>.</value>
    public bool Collapsed
    {
      // Setting this triggers OnCollapsedChanged. The property defaults to false and binds TwoWay
      // by default.
      get { return (bool)GetValue(CollapsedProperty); }
      set { SetValue(CollapsedProperty, value); }
    }

    /// <summary>
    /// Implements section collapsible taps
    /// </summary>
    protected virtual void ImplementedCollapsibleTapGestures()
    {
    }

    /// <summary>
    /// Raises the binding context changed event.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();
      RefreshKey();
    }

    /// <summary>
    /// The cast BindingContext is passed, whatever bc holds. A context that is not an IViewModel
    /// becomes null, and the helper then returns without touching the label or image.
    /// </summary>
    public void RefreshKey(global::ViewModels.IViewModel bc = null)
    {
      cle.RefreshKey(BindingContext as global::ViewModels.IViewModel);
    }

    /// <summary>
    /// Returns an empty string when the context is not an IViewModel or has no localization key.
    /// </summary>
    public string GetKey(global::ViewModels.IViewModel bc = null)
    {
      return cle.GetKey(BindingContext as global::ViewModels.IViewModel);
    }

    #endregion Methods
  }

  /// <summary>
  /// Shared helper that owns a cell's title label and dirty image and keeps them in step with the
  /// view model. The owning cell must assign DisplayName before any binding context arrives,
  /// because RefreshKey dereferences it.
  /// </summary>
  public class ConcreteLabelEditable : ILabelEditableCell, IEditableCell, IDisposable
  {
    /// <summary>
    /// Yields false when no settings instance exists, rather than throwing.
    /// </summary>
    protected bool DevModeEnabled => SettingsAbstraction.Instance?.DeveloperModeEnabled ?? false;

    public bool IsLabelEditRegistered { get; set; }

    public bool IsFieldVisibilitySettingEditRegistered { get; set; }

    public Label DisplayName { get; set; }

    public Image DirtyImage { get; set; }

    protected bool IsDisposed { get; private set; }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs the same way for both values of isDisposing: it removes the label-editing registration,
    /// keeps field-visibility editing, and drops both references.
    /// </summary>
    protected void Dispose(bool isDisposing)
    {
      if (!IsDisposed)
      {
        EditHelper.Instance.UnregisterEditing(this, disableLabelEditing: true, disableFieldVisibilitySettingsEditing: false);
        DisplayName = null;
        DirtyImage = null;
        IsDisposed = true;
      }
    }

    /// <summary>
    /// The pencil image is created only in developer mode, and it stays hidden until RefreshKey
    /// finds a dirty key.
    /// </summary>
    public ConcreteLabelEditable()
    {
      if(DevModeEnabled)
      {
        DirtyImage = new Image()
        {
          Source = new FAFontImageSource()
          {
            Glyph = FontIconHelper.Instance.Pencil,
            Color = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
          },
          IsVisible = false
        };
      }
    }

    ~ConcreteLabelEditable()
    {
      Dispose(false);
    }

    public void RefreshKey(global::ViewModels.IViewModel bc = null)
    {
      // A null context leaves both the label and the image as they are.
      if (bc == null)
        return;

      // DirtyImage is null outside developer mode, so visibility is only managed when it exists.
      if (DirtyImage != null)
      {
        // The image shows only when the title is editable, the key is non-empty, and LLR reports
        // that key as dirty.
        if (bc.IsTitleEditable && !string.IsNullOrEmpty(bc.LocalizationKey))
          DirtyImage.IsVisible = LLR.Instance.IsDirty(bc.LocalizationKey);
        else
          DirtyImage.IsVisible = false;
      }

      // A null or empty Title keeps the label's current text instead of clearing it.
      DisplayName.Text = string.IsNullOrEmpty(bc.Title) ? DisplayName.Text : bc.Title;
    }

    public string GetKey(global::ViewModels.IViewModel bc = null)
    {
      return bc?.LocalizationKey ?? string.Empty;
    }
  }
}
