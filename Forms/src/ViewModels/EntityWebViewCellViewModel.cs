using System;
using System.Text;
using Xamarin.Forms;
using System.Windows.Input;
using Common.Models.Generated;
using ViewModels;
using Common.Models;
using System.Threading.Tasks;
using System.Windows;
using Forms.Helpers;
using Common.Helpers;
using Common.Attributes;
using System.Threading;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.EntityWebViewCell))]
    public class EntityWebViewCellViewModel : PropertyCellViewModel<string, global::ViewModels.Infos.IPropertyCellInfo<string>, global::ViewModels.IValueHandler<string>>
    {
        protected StringBuilder _builder;
        private string _input;
        public const string DefaultStyleRules = "div.DataBody { padding: 0px; margin: 0; height: auto; border-width: 5} ";
        private Double heightForWebView;

        #region Constructor

        public EntityWebViewCellViewModel(string input, IValueHandler<string> valueHandler = null, global::ViewModels.Infos.IPropertyCellInfo<string> cellInfo = null) : base(input, valueHandler, cellInfo)
        {
            NavigationCommand = new AsyncRelayCommand(WebDisplay_Navigating);
            SetHeight(input);
            _input = input;
            // The builder must exist before FormatHTML runs, because FormatHTML appends to it;
            // SetHeight reads its argument directly, so it can run before _input is set.
            _builder = new StringBuilder();
            HTMLSource = new HtmlWebViewSource { Html = FormatHTML() };
        }


        #endregion


        #region Properties

        public WebViewSource HTMLSource { get; protected set; }
        public ICommand NavigationCommand { get; }
        public Double HeightForWebView
        {
            get { return heightForWebView; }
            set { heightForWebView = value; }
        }

        #endregion
        
        private void SetHeight(string input)
        {
            if (input == null)
            {
                return;
            }

            // Counts by splitting: a string with n "<li>" markers splits into n + 1 pieces, so
            // "a<li>b<li>c" gives 2 list items; the "&nbsp;" count on the next line works the same
            // way.
            var height = input.Split(new string[] { "<li>" }, StringSplitOptions.None).Length - 1;
            var length = input.Split(new string[] { "&nbsp;" }, StringSplitOptions.None).Length - 1;
            // The estimate is set only while no positive height exists: length × 1.25 + 25 per
            // list item + 90 per "&nbsp;". For 100 chars, 2 items, 1 nbsp that is 125 + 50 + 90 =
            // 265.
            if (heightForWebView <= 0)
            {
                heightForWebView = (input.Length * 1.25) + (height * 25) + length * 90;
            }
        }

        
        

        #region Navigating Url Code

        public async Task WebDisplay_Navigating(object parameter, CancellationToken token = default)
        {
            var e = parameter as WebNavigatingEventArgs;
            var currentUrl = e?.Url;

            if (e == null || currentUrl == null)
            {
                return;
            }

            if (!currentUrl.Contains("file:///"))
            {
                e.Cancel = true;
            }

            if (currentUrl.Contains("tel:"))
            {
                e.Cancel = true;
            }

            if (e.Cancel && !string.IsNullOrWhiteSpace(currentUrl))
            {
                Device.OpenUri(new Uri(currentUrl));
            }

        }


        #endregion

        protected string FormatHTML()
        {
            // Each call appends to the same builder rather than starting fresh; the constructor
            // calls it once, and a null input yields an empty DataBody div.
            _builder.Append($"<html><head><style>{DefaultStyleRules}</style></head><body>");
            _builder.Append("<div class=\"DataBody\">");
            _builder.Append(_input ?? "");
            _builder.Append("</div></body></html>");
            return _builder.ToString();
        }
    }
}
