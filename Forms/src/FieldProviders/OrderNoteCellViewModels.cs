/*
 * Adds an extension method on OrderNote that forwards to the IOrderNoteFieldProvider resolved once
 * from the Xamarin.Forms DependencyService. Callers get note cells without knowing which provider
 * implementation is registered.
 */
using Common.Helpers;
using Common.Models.Generated;
using System.Threading.Tasks;
using System.Collections.Generic;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
	public static class OrderNoteCellViewModels
	{
		public static Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(
			this OrderNote obj, IEnumerable<NoteType> noteTypes, Employee createdUser, List<FieldVisibilitySettings> visibilitySettings, bool isRichTextNoteType = false)
		{
			return Provider.GetCellViewModels(obj, noteTypes, createdUser, visibilitySettings, isRichTextNoteType);
		}

		private static readonly IOrderNoteFieldProvider Provider
			= DependencyService.Get<IOrderNoteFieldProvider>();
	}
}
