/*
 * Preview row for one inspection version. A large version number fills the left column, the title
 * spans the top two rows of the rest, and four captioned icons below report the main, survey,
 * active and published flags. DefineGrid builds the empty grid, and DefineGridChildren creates the
 * labels and stores them in fields. PlaceChildren then positions those fields, and SetCellContents
 * fills in text and icons from an InspectionVersionPreviewCellViewModel.
 */
using System.Collections.Generic;
using Common.Helpers;
using Forms.Controls;
using Forms.Extensions;
using Forms.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class InspectionVersionPreviewCell : EntityCell
    {
        protected Label VersionNumberLabel;
        protected Label ActiveLabel;
        protected Label ActiveValue;
        protected Label PublishedLabel;
        protected Label PublishedValue;
        protected Label IsMainLabel;
        protected Label IsMainValue;
        protected Label IsSurveyLabel;
        protected Label IsSurveyValue;

        /// <summary>
        /// Four Auto rows and five columns: an Auto column for the version number, then four equal
        /// Star columns, one per flag.
        /// </summary>
        protected override Grid DefineGrid()
        {
            var returnGrid =
                new Grid()
                {
                    Padding = new Thickness(5),
                    RowSpacing = 0,
                    ColumnSpacing = 10,
                    RowDefinitions =
                    {
                        new RowDefinition()
                        {
                            Height = GridLength.Auto
                        },
                        new RowDefinition()
                        {
                            Height = GridLength.Auto
                        },
                        new RowDefinition()
                        {
                            Height = GridLength.Auto
                        },
                        new RowDefinition()
                        {
                            Height = GridLength.Auto
                        }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition()
                        {
                            Width = GridLength.Auto
                        },
                        new ColumnDefinition()
                        {
                            Width = GridLength.Star
                        },
                        new ColumnDefinition()
                        {
                            Width = GridLength.Star
                        },
                        new ColumnDefinition()
                        {
                            Width = GridLength.Star
                        },
                        new ColumnDefinition()
                        {
                            Width = GridLength.Star
                        }
                    }
                };

            return returnGrid;
        }

        protected override void SetCellContents(EntityCellViewModel ecvm)
        {
            // Any other view model type returns early and leaves the cell's contents unchanged.
            if (!(ecvm is InspectionVersionPreviewCellViewModel ivpCell)) return;

            TitleLabel.Text = ivpCell.Title;
            // The fallback colour goes to GetColor as a hex string taken from the ServiceProBlue
            // app resource.
            TitleLabel.TextColor = GetColor(ecvm.TitleColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());
            VersionNumberLabel.Text = ivpCell.VersionNumber;

            // Each flag becomes a check or cancel icon. For example, IsPublished false gives
            // PublishedValue the Cancel icon in ServiceProRed.
            SetCheckLabel(ActiveValue, ivpCell.IsActive);
            SetCheckLabel(PublishedValue, ivpCell.IsPublished);
            SetCheckLabel(IsMainValue, ivpCell.IsMain);
            SetCheckLabel(IsSurveyValue, ivpCell.IsSurvey);
        }

        /// <summary>
        /// Fixes the icons to FontIconHelper's Check and Cancel and the colours to the
        /// ServiceProLightGreen and ServiceProRed resources.
        /// </summary>
        private void SetCheckLabel(Label label, bool flagToCheck)
        {
            SetCheckLabel(label, flagToCheck, FontIconHelper.Instance.Check, FontIconHelper.Instance.Cancel,
                          (Color)MobileApp.CurrentApp.Resources["ServiceProLightGreen"], (Color)MobileApp.CurrentApp.Resources["ServiceProRed"]);
        }

        /// <summary>
        /// Icon and colour are both chosen from the same flag, so the text and the colour always
        /// agree.
        /// </summary>
        private void SetCheckLabel(Label label, bool flagToCheck, string successIcon, string failIcon, Color successColor, Color failColor)
        {
            label.Text = flagToCheck ? successIcon : failIcon;
            label.TextColor = flagToCheck ? successColor : failColor;
        }

        /// <summary>
        /// Creates each label and assigns it to a field. PlaceChildren reads those fields rather
        /// than the returned list, so the list order does not decide position, and this method must
        /// run before PlaceChildren.
        /// </summary>
        protected override List<View> DefineGridChildren()
        {
            var children = new List<View>();

            VersionNumberLabel =
                new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
            children.Add(VersionNumberLabel);

            TitleLabel =
                new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = (Style)MobileApp.CurrentApp.Resources["ViewCellBlueLabelStyle"]
                };
            children.Add(TitleLabel);

            // Caption labels use the Small size. Their value labels use Medium and are FALabels,
            // whose text SetCheckLabel later sets to FontIconHelper icons.
            IsMainLabel =
                new Label()
                {
                    Text = LLR.Instance.MainInspection,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center
                };
            IsMainValue =
                new FALabel()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
            children.Add(IsMainLabel);
            children.Add(IsMainValue);

            IsSurveyLabel =
                new Label()
                {
                    Text = LLR.Instance.CustomerSurvey,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center
                };
            IsSurveyValue =
                new FALabel()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
            children.Add(IsSurveyLabel);
            children.Add(IsSurveyValue);

            ActiveLabel =
                new Label()
                {
                    Text = LLR.Instance.Active,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center
                };
            ActiveValue =
                new FALabel()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
            children.Add(ActiveLabel);
            children.Add(ActiveValue);

            PublishedLabel =
                new Label()
                {
                    Text = LLR.Instance.Published,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center
                };
            PublishedValue =
                new FALabel()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
            children.Add(PublishedLabel);
            children.Add(PublishedValue);

            return children;
        }

        protected override void PlaceChildren(List<View> children)
        {
            // BatchBegin and BatchCommit wrap the adds, so the grid updates its layout once at the
            // end rather than after each child.
            Grd.BatchBegin();
            // The span overload is left, right, top, bottom with exclusive ends. The version
            // number sits in column 0 across all four rows, and the title spans columns 1 to 4 in
            // rows 0 and 1.
            Grd.Children.Add(VersionNumberLabel, 0, 1, 0, 4);

            Grd.Children.Add(TitleLabel, 1, 5, 0, 2);

            // The two-argument overload is column then row. Captions go in row 2 and values in row
            // 3, with columns 1 to 4 holding main, survey, active and published.
            Grd.Children.Add(IsMainLabel, 1, 2);
            Grd.Children.Add(IsMainValue, 1, 3);

            Grd.Children.Add(IsSurveyLabel, 2, 2);
            Grd.Children.Add(IsSurveyValue, 2, 3);

            Grd.Children.Add(ActiveLabel, 3, 2);
            Grd.Children.Add(ActiveValue, 3, 3);

            Grd.Children.Add(PublishedLabel, 4, 2);
            Grd.Children.Add(PublishedValue, 4, 3);

            Grd.BatchCommit();
        }

        /// <summary>
        /// Does nothing, so the rows stay the four Auto rows from DefineGrid whatever the view
        /// model holds.
        /// </summary>
        protected override void ModifyGridRowDefinitions(EntityCellViewModel ecvm)
        {
        }
    }
}
