/*
 * Supplies warranty, contract, action-item, sync-warning and media label strings for a partial
 * class that implements several localization interfaces. Most labels come in pairs: a Key property
 * calls GetKey with a key name and English text, and the matching label property passes that
 * property's result to GetLabel. Every member is virtual and recomputed on each read, so a
 * subclass can override the key, the label, or both.
 */
using Common.Services;
using Pelravel.Localization;
using Pelravel.Localization.Interfaces;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
    {
        #region Properties

        public virtual string UserCancelledAuthProcessError => GetLabel(UserCancelledAuthProcessErrorKey);
        public virtual string Login => GetLabel(LoginKey);
        public virtual string MobileNotSavedKey => GetKey("MobileNotSavedKey", "You did not press the save button, so no changes have been committed.");
        public virtual string MobileNotSaved => GetLabel(MobileNotSavedKey);
        public virtual string CoveredKey => GetKey("CoveredKey", "Covered");
        public virtual string Covered => GetLabel(CoveredKey);
        public virtual string NotCoveredKey => GetKey("NotCoveredKey", "Not Covered");
        public virtual string NotCovered => GetLabel(NotCoveredKey);
        /// <summary>
        /// The English text holds four placeholders, so callers formatting this label must supply
        /// status, start date, parts expiry date and labor expiry date in that order.
        /// </summary>
        public virtual string WarrantyContractInfoBodyKey => GetKey("WarrantyContractInfoBodyKey", "Status: {0}\nStart Date: {1}\nParts Exp Date: {2}\nLabor Exp Date: {3}");
        public virtual string WarrantyContractInfoBody => GetLabel(WarrantyContractInfoBodyKey);
        public virtual string WarrantyInfoHeaderKey => GetKey("WarrantyInfoHeaderKey", "Warranty Info");
        public virtual string WarrantyInfoHeader => GetLabel(WarrantyInfoHeaderKey);
        public virtual string ContractInfoHeaderKey => GetKey("ContractInfoHeaderKey", "Contract Info");
        public virtual string ContractInfoHeader => GetLabel(ContractInfoHeaderKey);
        public virtual string ActionItemsKey => GetKey("ActionItemsKey", "Action Items");
        public virtual string ActionItems => GetLabel(ActionItemsKey);
        /// <summary>
        /// The embedded newline splits the button caption across two lines.
        /// </summary>
        public virtual string ActionItemButtonKey => GetKey("ActionItemButtonKey", "Action\nItem(s)");
        public virtual string ActionItemButton => GetLabel(ActionItemButtonKey);
        /// <summary>
        /// Same wording as ActionItemButtonKey without the line break, kept as a separate key so
        /// each form can be translated on its own.
        /// </summary>
        public virtual string ActionItemButtonSingleLineKey => GetKey("ActionItemButtonSingleLineKey", "Action Item(s)");
        public virtual string ActionItemButtonSingleLine => GetLabel(ActionItemButtonSingleLineKey);
        public virtual string WaitForSyncBeforeCompanySwitchWarning => GetLabel(WaitForSyncBeforeCompanySwitchWarningKey);
        public virtual string WaitForSyncBeforeLogoutWarning => GetLabel(WaitForSyncBeforeLogoutWarningKey);
        #endregion

        #region IMediaLocalization

        /// <summary>
        /// Singular and plural are separate labels, so callers choose one by count rather than
        /// deriving a plural from Resource.
        /// </summary>
        public virtual string Resource => GetLabel(ResourceKey);
        public virtual string Resources => GetLabel(ResourcesKey);
        public virtual string MobileAddResources => GetLabel(MobileAddResourcesKey);
        #endregion
    }
}
