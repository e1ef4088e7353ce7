/*
 * Describes an employee both as a row for a local SQLite table and as an object whose JSON goes
 * through Employee_JsonConverter. The audit members from ModelEntity are overridden as plain
 * auto-properties, so they become ordinary columns. Most string and foreign-key properties wrap a
 * private backing field whose setter returns early when the new value equals the old one.
 * Collections and navigation objects marked Ignore have no column, and they stay null until
 * something in memory sets them. The computed FullName is not stored either.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Common.Services;
using System.Web;
using SQLite;

namespace Common.Models.Generated
{	
	[JsonConverter(typeof(Employee_JsonConverter))]
	public partial class Employee : ModelEntity
	{

		#region Table Constants

			/// <summary>
			/// Lengths are declared here but nothing in the shown setters enforces them; any
			/// truncation or validation has to happen before saving or sending.
			/// </summary>
			[JsonIgnore]
			public const int ADDRESSLINE1_MAXLENGTH = 100;
			[JsonIgnore]
			public const int ADDRESSLINE2_MAXLENGTH = 100;
			[JsonIgnore]
			public const int ADDRESSLINE3_MAXLENGTH = 100;
			[JsonIgnore]
			public const int CITY_MAXLENGTH = 50;
			/// <summary>
			/// Country allows ten characters here but 50 in TechLocation's Country constant, so a
			/// value copied from a location record can exceed this limit.
			/// </summary>
			[JsonIgnore]
			public const int COUNTRY_MAXLENGTH = 10;
			[JsonIgnore]
			public const int DEPARTMENT_MAXLENGTH = 50;
			[JsonIgnore]
			public const int EMAILADDRESS_MAXLENGTH = 150;
			[JsonIgnore]
			public const int EMPLOYEENUMBER_MAXLENGTH = 50;
			[JsonIgnore]
			public const int EXTERNALID_MAXLENGTH = 100;
			[JsonIgnore]
			public const int EXTERNALNUMBER_MAXLENGTH = 250;
			/// <summary>
			/// Fax numbers get 15 characters, half of the 30 allowed for TelephoneNumber, so the
			/// same number may fit one field and not the other.
			/// </summary>
			[JsonIgnore]
			public const int FAXNUMBER_MAXLENGTH = 15;
			[JsonIgnore]
			public const int FIRSTNAME_MAXLENGTH = 150;
			[JsonIgnore]
			public const int LASTNAME_MAXLENGTH = 150;
			/// <summary>
			/// -1 is a marker rather than a length, so guard against it before using it as a limit.
			/// </summary>
			[JsonIgnore]
			public const int NOTES_MAXLENGTH = -1;
			[JsonIgnore]
			public const int PINNUMBER_MAXLENGTH = 10;
			[JsonIgnore]
			public const int POSTALCODE_MAXLENGTH = 20;
			[JsonIgnore]
			public const int REGION_MAXLENGTH = 50;
			[JsonIgnore]
			public const int SOURCEWAREHOUSE_MAXLENGTH = 50;
			[JsonIgnore]
			public const int SUBREGION_MAXLENGTH = 50;
			[JsonIgnore]
			public const int TELEPHONENUMBER_MAXLENGTH = 30;

		#endregion

		#region JsonIgnore Properties

			#region Client Side Properties

			/// <summary>
			/// Computed, with no column and no JSON field. string.Join turns a null part into an
			/// empty one: FirstName "A" with LastName null gives "A " (trailing space), and both
			/// null gives a single space.
			/// </summary>
			[Ignore]
			[JsonIgnore]
			public string FullName { get { return string.Join(" ", this.FirstName, this.LastName); } }

			#endregion

		#endregion

		#region ModelEntity Properties

			/// <summary>
			/// Id has no AutoIncrement, so the server-assigned key has to be set before insert, and
			/// duplicates conflict.
			/// </summary>
			[SQLite.PrimaryKey]
			public override int Id { get; set; }
			
			/// <summary>
			/// These overrides carry no attributes, so each maps to an ordinary column and is
			/// stored with whatever value it holds when saved.
			/// </summary>
			public override DateTime CreatedDateTime { get; set; }
			
			public override int CreatedUserId { get; set; }
			
			public override DateTime LastUpdatedDateTime { get; set; }
			
			public override int LastUpdatedUserId { get; set; }
			
			/// <summary>
			/// DeletedDateTime and IsDeleted are independent auto-properties. Setting one does not
			/// change the other, so code that marks a deletion has to set both.
			/// </summary>
			public override DateTime? DeletedDateTime { get; set; }
			
			public override bool IsDeleted { get; set; }
			

		#endregion

		#region Entity Properties

			public string AddressLine1
			{
				get { return _addressLine1; }
				set
				{
					// String == compares by value, so assigning the same text is skipped.
					// Switching between null and "" counts as a change and is stored.
					if (_addressLine1 == value)
						return;

					_addressLine1 = value;
				}
			}
			private string _addressLine1;

			public string AddressLine2
			{
				get { return _addressLine2; }
				set
				{
					if (_addressLine2 == value)
						return;

					_addressLine2 = value;
				}
			}
			private string _addressLine2;

			public string AddressLine3
			{
				get { return _addressLine3; }
				set
				{
					if (_addressLine3 == value)
						return;

					_addressLine3 = value;
				}
			}
			private string _addressLine3;

			/// <summary>
			/// Related rows are Ignore, so this collection is not saved with the employee and is
			/// null until something loads it.
			/// </summary>
			[Ignore]
			public IEnumerable<Appointment> Appointment { get; set; } 
			
			public string City
			{
				get { return _city; }
				set
				{
					if (_city == value)
						return;

					_city = value;
				}
			}
			private string _city;

			/// <summary>
			/// Payments are linked to an employee in two roles, as collected here and as reconciled
			/// further down. The two are kept in separate collections, and neither is saved with
			/// the row.
			/// </summary>
			[Ignore]
			public IEnumerable<Payment> CollectedUserPayments { get; set; } 
			
			public string Country
			{
				get { return _country; }
				set
				{
					if (_country == value)
						return;

					_country = value;
				}
			}
			private string _country;

			/// <summary>
			/// Neither date is checked against the other, so a termination date earlier than the
			/// hire date is accepted.
			/// </summary>
			public DateTime? DateOfHire { get; set; } 
			
			public DateTime? DateOfTermination { get; set; } 
			
			/// <summary>
			/// Required for validation, but a null value can still be stored locally.
			/// </summary>
			[Required]
			[ForeignKey]
			public int? DefaultRegionId
			{
				get { return _defaultRegionId; }
				set
				{
					if (_defaultRegionId == value)
						return;

					_defaultRegionId = value;
				}
			}
			private int? _defaultRegionId;

			public string Department
			{
				get { return _department; }
				set
				{
					if (_department == value)
						return;

					_department = value;
				}
			}
			private string _department;

			/// <summary>
			/// Unlike DefaultRegionId, this key is not Required, so an employee with a null
			/// division still passes validation.
			/// </summary>
			[ForeignKey]
			public int? DivisionId
			{
				get { return _divisionId; }
				set
				{
					if (_divisionId == value)
						return;

					_divisionId = value;
				}
			}
			private int? _divisionId;

			public string EmailAddress
			{
				get { return _emailAddress; }
				set
				{
					if (_emailAddress == value)
						return;

					_emailAddress = value;
				}
			}
			private string _emailAddress;

			/// <summary>
			/// RequiredAttribute by default rejects null as well as empty or whitespace-only text,
			/// so "" or "  " also fails validation here.
			/// </summary>
			[Required]
			public string EmployeeNumber
			{
				get { return _employeeNumber; }
				set
				{
					if (_employeeNumber == value)
						return;

					_employeeNumber = value;
				}
			}
			private string _employeeNumber;

			[Ignore]
			public IEnumerable<EmployeeRegion> EmployeeRegion { get; set; } 
			
			/// <summary>
			/// ExternalId is a string foreign key and the setter compares it exactly, so "A1" and
			/// "a1" count as different keys.
			/// </summary>
			[ForeignKey]
			public string ExternalId
			{
				get { return _externalId; }
				set
				{
					if (_externalId == value)
						return;

					_externalId = value;
				}
			}
			private string _externalId;

			public string ExternalNumber
			{
				get { return _externalNumber; }
				set
				{
					if (_externalNumber == value)
						return;

					_externalNumber = value;
				}
			}
			private string _externalNumber;

			public string FaxNumber
			{
				get { return _faxNumber; }
				set
				{
					if (_faxNumber == value)
						return;

					_faxNumber = value;
				}
			}
			private string _faxNumber;

			[Ignore]
			public IEnumerable<FieldVisibilitySettings> FieldVisibilitySettings { get; set; } 
			
			/// <summary>
			/// FirstName and LastName feed FullName, which is rebuilt on every read, so a change
			/// here shows up in FullName at once.
			/// </summary>
			public string FirstName
			{
				get { return _firstName; }
				set
				{
					if (_firstName == value)
						return;

					_firstName = value;
				}
			}
			private string _firstName;

			public DateTime? LastActivityDate { get; set; } 
			
			/// <summary>
			/// Nullable, so an unset value is null rather than DateTime.MinValue; compare against
			/// null.
			/// </summary>
			public DateTime? LastIntegratedDateTime { get; set; } 
			
			public string LastName
			{
				get { return _lastName; }
				set
				{
					if (_lastName == value)
						return;

					_lastName = value;
				}
			}
			private string _lastName;

			public string Notes
			{
				get { return _notes; }
				set
				{
					if (_notes == value)
						return;

					_notes = value;
				}
			}
			private string _notes;

			[Ignore]
			public IEnumerable<OrderSegmentTask> OrderSegmentTask { get; set; } 
			
			[Ignore]
			public IEnumerable<OrderTemplateNote> OrderTemplateNote { get; set; } 
			
			/// <summary>
			/// Stored locally as a plain string column; its 10-character limit is not checked in
			/// the setter.
			/// </summary>
			public string PinNumber
			{
				get { return _pinNumber; }
				set
				{
					if (_pinNumber == value)
						return;

					_pinNumber = value;
				}
			}
			private string _pinNumber;

			public string PostalCode
			{
				get { return _postalCode; }
				set
				{
					if (_postalCode == value)
						return;

					_postalCode = value;
				}
			}
			private string _postalCode;

			[Ignore]
			public IEnumerable<Payment> ReconciledUserPayments { get; set; } 
			
			public string Region
			{
				get { return _region; }
				set
				{
					if (_region == value)
						return;

					_region = value;
				}
			}
			private string _region;

			public string SourceWarehouse
			{
				get { return _sourceWarehouse; }
				set
				{
					if (_sourceWarehouse == value)
						return;

					_sourceWarehouse = value;
				}
			}
			private string _sourceWarehouse;

			public string SubRegion
			{
				get { return _subRegion; }
				set
				{
					if (_subRegion == value)
						return;

					_subRegion = value;
				}
			}
			private string _subRegion;

			public string TelephoneNumber
			{
				get { return _telephoneNumber; }
				set
				{
					if (_telephoneNumber == value)
						return;

					_telephoneNumber = value;
				}
			}
			private string _telephoneNumber;

			/// <summary>
			/// Required link to the user; DataAnnotations validation fails while this is null.
			/// </summary>
			[Required]
			[ForeignKey]
			public int? UserId
			{
				get { return _userId; }
				set
				{
					if (_userId == value)
						return;

					_userId = value;
				}
			}
			private int? _userId;

			/// <summary>
			/// As a byte?, this value is either null or in the range 0 to 255.
			/// </summary>
			public byte? VistaPRCo { get; set; } 
			

		#endregion

		#region Navigation Properties

			/// <summary>
			/// Not stored and filled separately from DefaultRegionId, so it can be null or stale
			/// even when the Id is set.
			/// </summary>
			[Ignore]
			public Region DefaultRegion { get; set; }

			/// <summary>
			/// Like DefaultRegion, this object is not stored and is not updated when DivisionId
			/// changes. It can be null, or it can point to a different division than the one
			/// DivisionId names.
			/// </summary>
			[Ignore]
			public Division Division { get; set; }

		#endregion

	}
}
