/*
 * Options pairs an OptionNumber text with a Value text, and its GetValue overloads turn that text
 * into a bool, int or double through the framework TryParse methods.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Common.Services;
using System.Web;
using SQLite;

namespace Common.Models.Generated
{	
	[JsonConverter(typeof(Options_JsonConverter))]
	public partial class Options : ModelEntity
	{

		#region Table Constants

			[JsonIgnore]
			public const int OPTIONNUMBER_MAXLENGTH = 50;
			[JsonIgnore]
			public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region ModelEntity Properties

			[SQLite.PrimaryKey]
			public override int Id { get; set; }
			
			public override DateTime CreatedDateTime { get; set; }
			
			public override int CreatedUserId { get; set; }
			
			public override DateTime LastUpdatedDateTime { get; set; }
			
			public override int LastUpdatedUserId { get; set; }
			
			public override DateTime? DeletedDateTime { get; set; }
			
			public override bool IsDeleted { get; set; }
			

		#endregion

		#region Entity Properties

			[Required]
			public string OptionNumber
			{
				get { return _optionNumber; }
				set
				{
					if (_optionNumber == value)
						return;

					_optionNumber = value;
				}
			}
			private string _optionNumber;

			[Required]
			public string Value
			{
				get { return _value; }
				set
				{
					if (_value == value)
						return;

					_value = value;
				}
			}
			private string _value;

			public byte? VistaSMCo { get; set; } 
			

		#endregion
		#region Methods

		/// <summary>
		/// Each overload returns false and sets value to the type default when Value is null or
		/// does not parse. For Value "42", the int and double forms succeed with 42 and 42.0, while
		/// the bool form fails, since bool.TryParse accepts only true or false in any letter case.
		/// </summary>
		public bool GetValue(out bool value)
        {
            return bool.TryParse(this.Value, out value);
        }

        public bool GetValue(out int value)
        {
            return int.TryParse(this.Value, out value);
        }

        public bool GetValue(out double value)
        {
            return double.TryParse(this.Value, out value);
        }

		#endregion
	}
}
