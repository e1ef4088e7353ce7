/*
 * Builds view info objects by reflection, passing LLR.Instance to each constructor, then runs an
 * optional setup callback from the caller. The property and picker variants also switch on their
 * three Allow...ToChange flags after setup, and the other helpers only fix the type argument.
 */
using System;
using Common.Helpers;
using ViewModels.Infos;

namespace Common.Factory
{
    public class InfoFactory : IInfoFactory
    {
        public T CreateNew<T>(Action<T> infoSetup = null) where T : IViewInfo
        {
            // T must have a public constructor that takes LLR.Instance as its single argument, or
            // Activator throws at runtime.
            var info = (T) Activator.CreateInstance(typeof(T), LLR.Instance);
            // A null setup skips configuration and returns the bare instance.
            infoSetup?.Invoke(info);
            return info;
        }

        public PropertyCellInfo<TResult> CreateProperty<TResult>(Action<PropertyCellInfo<TResult>> infoSetup = null)
        {
            var property = CreateNew(infoSetup);
            // These run after the setup callback, so any value the callback gave these flags is
            // overwritten with true.
            property.AllowEditableToChange = true;
            property.AllowRequiredToChange = true;
            property.AllowShowOnMobileToChange = true;
            return property;
        }

        public PickerCellInfo<TResult> CreatePickerProperty<TResult>(Action<PickerCellInfo<TResult>> infoSetup = null)
        {
            // Same order as CreateProperty: the flags set below override whatever the callback
            // set.
            var property = CreateNew(infoSetup);
            property.AllowEditableToChange = true;
            property.AllowRequiredToChange = true;
            property.AllowShowOnMobileToChange = true;
            return property;
        }

        public PageInfo CreatePage(Action<PageInfo> infoSetup = null) => CreateNew(infoSetup);

        public SectionInfo<TResult> CreateSection<TResult>(Action<SectionInfo<TResult>> infoSetup = null)
            => CreateNew(infoSetup);

        public CollectionPageInfo<TResult> CreateCollectionPage<TResult>(Action<CollectionPageInfo<TResult>> infoSetup = null)
            => CreateNew(infoSetup);

        public CellInfo CreateCell(Action<CellInfo> infoSetup = null) => CreateNew(infoSetup);
    }
}
