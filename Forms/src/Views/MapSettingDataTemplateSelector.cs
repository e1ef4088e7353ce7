/*
 * Picks the cell template for a map-setting list item by its view model type: checkbox-setting
 * items get the checkbox cell, slider items get the slider cell, null gets no template, and any
 * other type throws.
 */
using System;
using Xamarin.Forms;
using Common.Helpers;
using ViewModels;

namespace Forms.Views
{
	public class MapSettingDataTemplateSelector : DataTemplateSelector
    {
		#region Constants and Fields
		/// <summary>
		/// Both templates are built once per selector and reused for every item.
		/// </summary>
		private readonly DataTemplate _checkBoxSettingTemplate = new DataTemplate(typeof(EntityPropertyCheckboxSettingCell));
		private readonly DataTemplate _sliderTemplate = new DataTemplate(typeof(EntityPropertySliderCell));

		#endregion
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			if (item == null)
				return null;

			if (item is EntityCheckBoxSettingCellViewModel)
				return _checkBoxSettingTemplate;

			if (item is EntitySliderCellViewModel)
				return _sliderTemplate;

			throw new NotSupportedException("MapSettingDataTemplateSelector does not support " + item.GetType().Name);
		}
	}
}
