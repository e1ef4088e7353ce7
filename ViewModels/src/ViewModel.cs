/*
 * Serves as the common base for view models. Sort order, group, label editability and localization
 * key live on the Info object, while title, icon and enabled state live in local fields with
 * change notification. A lowercase comparison string cached on a ViewInfo backs text search: the
 * constructor builds it before any title exists, SetTitle discards it, and InfoContainsString
 * rebuilds it lazily on demand. The OperationOccuredHandler family runs an operation only when the
 * caller's busy flag is false, raises and clears that flag through a callback, and logs each step
 * through the optional Logger.
 */
using Pelravel.Localization.Interfaces;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ViewModels.Infos;

namespace ViewModels
{
    /// <summary>
    /// Base for all view-models: title, icon, enabled state and sort data stored on Info, plus
    /// guards that keep an operation from running while it already runs.
    /// </summary>
    public abstract class ViewModel<TInfo> :
        ObservableViewModel,
        IViewModel<TInfo>
            where TInfo : IViewInfo
    {
        /// <summary>
        /// Protected so that derived classes can rewrite the shown title directly without going
        /// back through the Title setter and its OnTitleChanged hook.
        /// </summary>
        protected string _title;
        private string _icon;
        /// <summary>
        /// Set once an explicit comparison string is given and never reset in this class. After
        /// that, SetTitle no longer discards the comparison string.
        /// </summary>
        private bool _isComparisonStringGiven;

        /// <summary>
        /// Null when Info or its Localization is null, which is why callers reach GetLabel through
        /// ?. below.
        /// </summary>
        protected IViewModelLocalization Localizer => Info?.Localization;

        /// <summary>
        /// Assigned only in the constructor. It can be default, null for a reference TInfo, so most
        /// Info-backed members below guard with ?. or a null check.
        /// </summary>
        public TInfo Info { get; }
        public IViewModelLogger Logger { get; set; }

        /// <summary>
        /// Passes default(TInfo). For a reference TInfo that gives no Info, so SortOrder reads 0,
        /// GroupID reads null and the setters below drop their writes.
        /// </summary>
        protected ViewModel() : this(default)
        {

        }

        /// <summary>
        /// Cells start enabled; PropertyCellViewModel turns this off when IsEditable is set to
        /// false.
        /// </summary>
        private bool _isEnabled = true;

        protected ViewModel(TInfo info)
        {
            Info = info;

            // Called from the constructor, so overrides of GetDefaultComparisonString run before
            // derived constructors; Title is still null at that point.
            SetComparisonString();
        }

        #region Properties
        /// <summary>
        /// The setter is private, so SetTitle and SetTitleLocalized are the only ways to change the
        /// title, and each change runs OnTitleChanged.
        /// </summary>
        public string Title { get => _title; private set => SetProperty(ref _title, value, OnTitleChanged); }
        protected virtual void OnTitleChanged(string newValue) { }
        public string Icon { get => _icon; set => SetProperty(ref _icon, value); }
        public bool IsEnabled { get => _isEnabled;  set => SetProperty(ref _isEnabled, value, OnIsEnabledChanged); }
        protected virtual void OnIsEnabledChanged(bool newValue) { }

        #region Really Dynamic Properties
        /// <summary>
        /// With no Info the sort order reads as 0 and writes are dropped.
        /// </summary>
        public int SortOrder
        {
            get => Info?.SortOrder ?? 0;
            set
            {
                if(Info != null)
                {
                    Info.SortOrder = value;
                }
            }
        }

        public string GroupID
        {
            get => Info?.GroupID;
            set
            {
                if (Info != null)
                {
                    Info.GroupID = value;
                }
            }
        }

        public bool IsTitleEditable
        {
            // Backed by Info.IsLabelEditable, and reads false when there is no Info.
            get => Info?.IsLabelEditable ?? false;
            set
            {
                if (Info != null)
                {
                    Info.IsLabelEditable = value;
                }
            }
        }

        public string LocalizationKey
        {
            get => Info?.LocalizationKey;
            set
            {
                if (Info != null)
                {
                    Info.LocalizationKey = value;

                    // Changing the key re-localizes the title at once.
                    SetTitleLocalized();
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns default rather than throwing when the value is not a TResult.
        /// </summary>
        protected TResult PerformCast<TResult>(object valueToConvert) => valueToConvert is TResult resultToReturn ? resultToReturn : default;

        protected override void ReleaseManagedResources()
        {
            // Disposes the Info it was given, so the view model owns its Info: an Info passed to
            // two view models is disposed by whichever is released first.
            Info?.Dispose();

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Null when there is no title. Overrides such as the section's combine more text.
        /// </summary>
        protected virtual string GetDefaultComparisonString() => Title?.ToLower();

        /// <summary>
        /// An Info that is not a ViewInfo is ignored entirely. A non-empty argument pins the
        /// string, while a null or empty one falls back to the default. For example,
        /// SetComparisonString("abc") stores "abc", and a later SetTitle("X") leaves "abc" in
        /// place.
        /// </summary>
        public virtual void SetComparisonString(string comparisionString = null)
        {
            if (Info is ViewInfo viewInfo)
            {
                if (!string.IsNullOrEmpty(comparisionString))
                {
                    viewInfo.ComparisonString = comparisionString;
                    _isComparisonStringGiven = true;
                    return;
                }

                // Only a NullReferenceException from an override is caught. During the constructor
                // Logger is still null, so such a failure is dropped without a log entry.
                try
                {
                    viewInfo.ComparisonString = GetDefaultComparisonString();
                }
                catch (NullReferenceException e)
                {
                    Logger?.Log(e.ToString());
                }
            }
        }

        public virtual void SetTitleLocalized(string key = null)
        {
            // An explicit key wins; otherwise the Info's LocalizationKey is used, and with neither
            // nothing changes.
            var keyToUse = key ?? LocalizationKey;
            if (!string.IsNullOrEmpty(keyToUse))
            {
                // When Localizer is null, this passes null to SetTitle and clears the current
                // title.
                SetTitle(Localizer?.GetLabel(keyToUse));
            }
        }

        public virtual void SetTitle(string title)
        {
            // Runs OnTitleChanged before the comparison string is cleared.
            Title = title;

            // A comparison string built from the old title is dropped, so the next search builds
            // it from the new one; a given one stays.
            if (!_isComparisonStringGiven && Info is ViewInfo viewInfo)
            {
                viewInfo.ComparisonString = null;
            }
        }

        public virtual bool InfoContainsString(string innerString)
        {
            // A null, empty or whitespace query never matches, even against an empty comparison
            // string.
            if (string.IsNullOrWhiteSpace(innerString))
            {
                return false;
            }

            // The comparison string is built lazily when empty, so search works even when it was
            // never set.
            if (string.IsNullOrWhiteSpace(Info?.ComparisonString))
            {
                SetComparisonString();
            }

            // The match is case-sensitive while the default comparison string is lowercased, so
            // callers should pass lowercase text.
            return Info?.ComparisonString?.Contains(innerString) ?? false;
        }

        /// <summary>
        /// Runs the operation only when isOccuring is false. The finally block calls
        /// updateOccuringFunction(false) only when this call ran the operation, so a skipped call
        /// leaves the flag set.
        /// </summary>
        protected virtual void OperationOccuredHandler(bool isOccuring, Action runOccuringOperation, Action<bool> updateOccuringFunction, [CallerMemberName]string caller = "")
        {
            if(runOccuringOperation == null || updateOccuringFunction == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                Logger?.Log("Checking if function can perform...", caller: caller);
                if (isOccuring)
                {
                    return;
                }

                Logger?.Log("Performing the requested operation...", caller: caller);
                // The flag is raised before the operation runs, so a nested call that reads the
                // caller's flag sees it set and is skipped.
                updateOccuringFunction(true);
                runOccuringOperation();
                Logger?.Log("Operation has been completed...", caller: caller);
            }
            finally
            {
                // Runs even when the operation throws, so the flag is cleared and the exception
                // still reaches the caller.
                if (!isOccuring)
                {
                    updateOccuringFunction(false);
                }
            }
        }

        /// <summary>
        /// Same guard for a function result; returns default(TResult) when an operation is already
        /// running.
        /// </summary>
        protected virtual TResult OperationOccuredHandler<TResult>(Func<TResult, bool> innerFunction, bool isOccuring, Func<Func<TResult, bool>, TResult> runOccuringOperation, Action<bool> updateOccuringFunction, [CallerMemberName]string caller = "")
        {
            // This overload logs nothing. innerFunction is not checked and is handed to
            // runOccuringOperation unchanged.
            if (runOccuringOperation == null || updateOccuringFunction == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                if (isOccuring)
                {
                    return default(TResult);
                }

                updateOccuringFunction(true);
                // The value is returned from inside try, so the flag is cleared after the result
                // is computed.
                return runOccuringOperation(innerFunction);
            }
            finally
            {
                if (!isOccuring)
                {
                    updateOccuringFunction(false);
                }
            }
        }

        /// <summary>
        /// Passes item through to the operation; this and the next overloads apply the same check
        /// and logging.
        /// </summary>
        protected virtual void OperationOccuredHandler<TResult>(TResult item, bool isOccuring, Action<TResult> runOccuringOperation, Action<bool> updateOccuringFunction, [CallerMemberName]string caller = "")
        {
            if (runOccuringOperation == null || updateOccuringFunction == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                Logger?.Log("Checking if function can perform...", caller: caller);
                if (isOccuring)
                {
                    return;
                }

                Logger?.Log("Performing the requested operation...", caller: caller);
                updateOccuringFunction(true);
                runOccuringOperation(item);
                Logger?.Log("Operation has been completed...", caller: caller);
            }
            finally
            {
                updateOccuringFunction(false);
            }
        }

        /// <summary>
        /// Same pattern with two arguments, passed to the operation in the order given.
        /// </summary>
        protected virtual void OperationOccuredHandler<TResult1, TResult2>(TResult1 item1, TResult2 item2, bool isOccuring, Action<TResult1, TResult2> runOccuringOperation, Action<bool> updateOccuringFunction, [CallerMemberName]string caller = "")
        {
            if (runOccuringOperation == null || updateOccuringFunction == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                Logger?.Log("Checking if function can perform...", caller: caller);
                if (isOccuring)
                {
                    return;
                }

                Logger?.Log("Performing the requested operation...", caller: caller);
                updateOccuringFunction(true);
                runOccuringOperation(item1, item2);
                Logger?.Log("Operation has been completed...", caller: caller);
            }
            finally
            {
                updateOccuringFunction(false);
            }
        }

        /// <summary>
        /// Returns default(TReturn) when the flag is already set, and otherwise returns the
        /// operation's result.
        /// </summary>
        protected virtual TReturn OperationOccuredHandler<TResult, TReturn>(TResult item, bool isOccuring, Func<TResult, TReturn> runOccuringOperation, Action<bool> updateOccuringFunction, [CallerMemberName]string caller = "")
        {
            if (runOccuringOperation == null || updateOccuringFunction == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                Logger?.Log("Checking if function can perform...", caller: caller);
                if (isOccuring)
                {
                    return default(TReturn);
                }

                Logger?.Log("Performing the requested operation...", caller: caller);
                updateOccuringFunction(true);
                var result = runOccuringOperation(item);
                Logger?.Log("Operation has been completed...", caller: caller);

                return result;
            }
            finally
            {
                updateOccuringFunction(false);
            }
        }

        /// <summary>
        /// The operation is awaited, so the flag stays raised across the await until the task
        /// completes.
        /// </summary>
        protected virtual async Task<TResult> OperationOccuredHandlerAsync<TResult>(Func<TResult, bool> innerFunction, bool isOccuring, Func<Func<TResult, bool>, Task<TResult>> runOccuringOperation, Action<bool> updateOccuringFunction, [CallerMemberName]string caller = "")
        {
            if (runOccuringOperation == null || updateOccuringFunction == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                Logger?.Log("Checking if function can perform...", caller: caller);
                if (isOccuring)
                {
                    return default(TResult);
                }

                Logger?.Log("Performing the requested operation...", caller: caller);
                updateOccuringFunction(true);
                // A fault in the awaited task surfaces here, after which the finally block still
                // clears the flag.
                var result = await runOccuringOperation(innerFunction);
                Logger?.Log("Operation has been completed...", caller: caller);

                return result;
            }
            finally
            {
                updateOccuringFunction(false);
            }
        }

        /// <summary>
        /// Like the other async overloads, this one awaits the task, so the flag is cleared and
        /// completion is logged when it ends, not as soon as it is started.
        /// </summary>
        protected virtual async Task OperationOccuredHandlerAsync(bool isOccuring, Func<Task> runOccuringOperation, Action<bool> updateOccuringFunction, [CallerMemberName]string caller = "")
        {
            if (runOccuringOperation == null || updateOccuringFunction == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                Logger?.Log("Checking if function can perform...", caller: caller);
                if (isOccuring)
                {
                    return;
                }

                Logger?.Log("Performing the requested operation...", caller: caller);
                updateOccuringFunction(true);
                // Goes through the one-argument helper below, which just starts the delegate's
                // task.
                await OperationOccuredHandlerAsync(runOccuringOperation);
                Logger?.Log("Operation has been completed...", caller: caller);
            }
            finally
            {
                if (!isOccuring)
                {
                    updateOccuringFunction(false);
                }
            }
        }

        /// <summary>
        /// Awaited, so the flag stays set until the inner task finishes.
        /// </summary>
        protected virtual async Task<TResult> OperationOccuredHandlerAsync<TResult>(bool isOccuring, Func<Task<TResult>> runOccuringOperation, Action<bool> updateOccuringFunction, [CallerMemberName]string caller = "")
        {
            if (runOccuringOperation == null || updateOccuringFunction == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                Logger?.Log("Checking if function can perform...", caller: caller);
                if (isOccuring)
                {
                    return default(TResult);
                }

                Logger?.Log("Performing the requested operation...", caller: caller);
                updateOccuringFunction(true);
                var returnValues = await OperationOccuredHandlerAsync(runOccuringOperation);
                Logger?.Log("Operation has been completed...", caller: caller);

                return returnValues;
            }
            finally
            {
                if (!isOccuring)
                {
                    updateOccuringFunction(false);
                }
            }
        }

        /// <summary>
        /// Invokes the delegate with no flag check or logging; a null delegate throws a
        /// NullReferenceException here.
        /// </summary>
        protected Task OperationOccuredHandlerAsync(Func<Task> runOccuringOperation) => runOccuringOperation();

        /// <summary>
        /// Generic twin of the helper above, returning the delegate's task unchanged.
        /// </summary>
        protected Task<TResult> OperationOccuredHandlerAsync<TResult>(Func<Task<TResult>> runOccuringOperation) => runOccuringOperation();

        #region Event Handling
        /// <summary>
        /// async void: exceptions from the operation are raised on the event's context and cannot
        /// be caught by the caller.
        /// </summary>
        protected async virtual void EventOccuredHandler(object sender, EventArgs eventArgs, bool isOccuring, Func<Task> runOccuringOperation, Action<bool> updateOccuringFunction) => await OperationOccuredHandlerAsync(isOccuring, runOccuringOperation, updateOccuringFunction).ConfigureAwait(false);

        /// <summary>
        /// Runs the operation with no occurring check or flag update; sender and eventArgs are
        /// unused.
        /// </summary>
        protected Task EventOccuredHandlerAsync(object sender, EventArgs eventArgs, Func<Task> runOccuringOperation) => OperationOccuredHandlerAsync(runOccuringOperation);
        #endregion
    }
}
