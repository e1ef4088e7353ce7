/*
 * Picks a list template per item: section items get a header cell chosen by their Title, and
 * anything else is passed to EntityDataTemplateSelector.
 */
using Common.Helpers;
using Forms.Controls;
using ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class LaborGroupHeaderSelector : DataTemplateSelector
    {
        readonly EntityDataTemplateSelector _selector = new EntityDataTemplateSelector();
        readonly DataTemplate _lineTemplate = new DataTemplate(typeof(Forms.Views.OrderLineSectionCell));
        readonly DataTemplate _laborTemplate = new DataTemplate(typeof(Forms.Controls.HeaderCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var section = item as ISectionViewModel;

            if (section == null)
                return _selector.SelectTemplate(item, container);

            // This is an exact, case-sensitive match; every other section title gets the order
            // line section cell.
            if (section.Title == "Labor")
                return _laborTemplate;
            else
                return _lineTemplate;
        }

    }
}
