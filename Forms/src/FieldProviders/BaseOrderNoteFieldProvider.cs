/*
 * Builds the list of cell view models for an order note's detail screen, and only when the user
 * holds the View right on OrderNote and the note is not null. The creator, creation date, note
 * type and contents are each added only when their visibility setting says to show them on mobile.
 * Their default sort orders are 10, 100, 20 and 30. CellProvider keeps a property session keyed by
 * entity id and type. It points at the note while cells are built, moves to the creator's Employee
 * for the creator cell, and is reset at the end. Rich-text notes show their contents in a web cell
 * instead of an editable parsed-string field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;

namespace Forms.FieldProviders
{

    public class BaseOrderNoteFieldProvider : IOrderNoteFieldProvider
    {
        /// <summary>
        /// Returns an empty list when the View right is missing or obj is null; virtual so a
        /// derived provider can replace the field set.
        /// </summary>
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderNote obj, IEnumerable<NoteType> noteTypes, Employee createdUser, List<FieldVisibilitySettings> visibilitySettings, bool isRichTextNoteType)
        {
            var viewmodels = new List<IPropertyCellViewModel>();
            if (PermissionManager.Instance.HasRight<OrderNote>(RightAction.View, RightState.Any) && obj != null)
            {
                // Binds the session to this note so that the cells below resolve against the
                // note's id.
                CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(OrderNote));
                bool canEdit;
                // True only for a non-rich-text note whose known creator is the logged-in user,
                // and only when that user holds the Edit right on OrderNote.
                if (!isRichTextNoteType
                    && createdUser != null
                    && RENTADEXService.Instance.LoggedInUserId == createdUser.UserId
                    && (PermissionManager.Instance.HasRight<OrderNote>(RightAction.Edit, RightState.Any) || (PermissionManager.Instance.HasRight<OrderNote>(RightAction.Edit, RightState.Any) && obj.Id < 0)))
                    canEdit = true;
                else
                    canEdit = false;
                var createdBySettings = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Employee) && x.FieldName == nameof(Employee.FullName));
                if (createdBySettings.GetShowOnMobile())
                {
                    // Moves the session to the creator's Employee record, using id 0 when there is
                    // no creator, then the following lines move it back to the note.
                    CellProvider.Instance.InitalizeForPropertySession(createdUser?.Id ?? 0, nameof(Employee));
                    // When the creator is null, the localized deleted-user text is shown instead.
                    viewmodels.Add(CellBuilder.Build(createdBySettings, () => CellProvider.Instance.GetDisplayString("NOUPDATE", createdUser?.FullName ?? LLR.Instance.MobileDeletedUser, LLR.Instance.CreatedUser), defaultSortOrder: 10, isRequired: false, isEditable: true));
                    CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(OrderNote));
                }

                var createdDateSettings = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderNote) && x.FieldName == nameof(OrderNote.MobileCreatedDateTime));
                if (createdDateSettings.GetShowOnMobile())
                {
                    // Prefers the mobile creation time and falls back to the server
                    // CreatedDateTime, then converts it from UTC to local time for display.
                    DateTime? dateToShow = (obj.MobileCreatedDateTime ?? obj.CreatedDateTime);
                    viewmodels.Add(CellBuilder.Build(createdDateSettings, () => CellProvider.Instance.GetDisplayString(nameof(OrderNote.CreatedDateTime), dateToShow.UtcToLocal().ToString()), defaultSortOrder: 100, isRequired: false, isEditable: true));
                }

                var noteTypeSettings = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderNote) && x.FieldName == nameof(OrderNote.NoteTypeId));
                if (noteTypeSettings.GetShowOnMobile())
                {
                    viewmodels.Add(CellBuilder.Build(noteTypeSettings, () => CellProvider.Instance.GetPicker(nameof(OrderNote.NoteTypeId), obj.NoteTypeId, noteTypes, false, false, false, LLR.Instance.NoteType, new NoteTypeValueHandler()), defaultSortOrder: 20, isRequired: true, isEditable: true));
                }

                var contentsSettings = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderNote) && x.FieldName == nameof(OrderNote.Contents));
                if (contentsSettings.GetShowOnMobile())
                {
                    if (isRichTextNoteType)
                    {
                        // This path skips CellBuilder, so its sort order is set by hand to match
                        // the plain-text contents cell.
                        var webViewCell = CellProvider.Instance.GetWebCell(obj.Contents, nameof(OrderNote.Contents), null);
                        webViewCell.SortOrder = 30;
                        viewmodels.Add(webViewCell);
                    }
                    else
                    {
                        viewmodels.Add(CellBuilder.Build(contentsSettings, () =>
                        {
                            // Contents are parsed with the regex from settings.
                            var contentsCell = CellProvider.Instance.GetParsableString(nameof(OrderNote.Contents), obj.Contents, SettingsAbstraction.Instance.MobileOrderNoteParsingRegex, -1, null, new NoteValueHandler());
                            contentsCell.Required = true;
                            contentsCell.IsEditable = true;
                            return contentsCell;
                        }, defaultSortOrder: 30, isRequired: true, isEditable: true));
                    }
                }
                // Clears the session so that later cell building does not inherit this note's
                // context.
                CellProvider.Instance.ResetPropertySession();
            }
            return viewmodels;
        }
    }
}
