/*
 * String property cell whose value is an image source. It adds a button caption and command and,
 * optionally, annotate and revert commands with flags that control whether their buttons are
 * shown. The value passes through unchanged in both directions, and every value passes validation.
 */
using System.Windows.Input;

using ViewModels.Infos;

namespace ViewModels
{
    public class EntityImageCellViewModel : PropertyCellViewModel<string, IPropertyCellInfo<string>, IValueHandler<string>>
    {
        #region Constructor

        public EntityImageCellViewModel(string source, IValueHandler<string> valueHandler, IPropertyCellInfo<string> info,
                                        string text, ICommand command)
                        : base(source, valueHandler, info)
        {
            ButtonText = text;
            Command = command;
        }

        /// <summary>
        /// Chains to the five-argument constructor, so the caption and command are set before the
        /// annotation and revert settings.
        /// </summary>
        public EntityImageCellViewModel(string source, IValueHandler<string> valueHandler, IPropertyCellInfo<string> info,
                                        string text, ICommand command, bool displayAnnotation,bool displayRevert, ICommand annotate, ICommand revert)
                        : this(source, valueHandler, info, text, command)
        {
            AnnotateCommand = annotate;
            RevertCommand = revert;
            DisplayAnnotationButton = displayAnnotation;
            DisplayRevertButton = displayRevert;
        }

        #endregion

        #region Properties

        /// <summary>
        /// These are auto-properties, so assigning them after construction raises no change
        /// notification.
        /// </summary>
        public string ButtonText { get; set; }
        public ICommand Command { get; set; }

        public ICommand AnnotateCommand { get; set; }
        public ICommand RevertCommand { get; set; }
        public bool DisplayAnnotationButton { get; set; }
        public bool DisplayRevertButton { get; set; }

        #endregion

        #region Methods

        protected override string GetValue() => _value;

        /// <summary>
        /// Any value is accepted, including null and empty.
        /// </summary>
        protected override bool PerformValidation(string oldValue, string newValue) => true;

        /// <summary>
        /// No normalisation is applied, unlike cells that turn an empty string into null.
        /// </summary>
        protected override void SetValue(string value) => _value = value;

        #endregion
    }
}
