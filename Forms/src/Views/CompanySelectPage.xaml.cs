/*
 * Builds a company picker screen by placing a fixed set of company names as centred labels into a
 * grid declared in the page's markup, filling cells left to right, then top to bottom.
 */
using Pelravel.CustomForms;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanySelectPage : BasePage
    {
        List<string> companyList = new List<string>();
        public CompanySelectPage()
        {
            // Must run first, since it creates gridLayout from the markup.
            InitializeComponent();
            companyList.Add("Company 1");
            companyList.Add("Company 2");
            companyList.Add("Company 3");
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            int companyIndex = 0;
            // With three names, row 0 takes all three in columns 0 to 2; at row 1 the index check
            // stops the inner loop at once.
            for (int row = 0; row < 2; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                    if (companyIndex >= companyList.Count)
                        break;
                    string thisCompany = companyList[companyIndex];
                    companyIndex++;
                    Label thisCompanyLabel = new Label() { Text = thisCompany, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                    gridLayout.Children.Add(thisCompanyLabel, col, row);
                }
            }
        }
    }
}
