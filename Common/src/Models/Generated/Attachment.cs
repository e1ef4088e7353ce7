/*
 * Attachment describes a stored file as a row that SQLite-net maps from its public properties and
 * that Json.NET reads and writes through Attachment_JsonConverter. Scalar properties such as
 * FileName, FilePath, S3FilePath and DocumentTypeId become columns. Every [Ignore] property,
 * meaning the link collections and the DocumentType object, stays out of the table and is null
 * until a caller assigns it, since none has an initializer. The backed properties only skip
 * assignment when the new value equals the old. Nothing here checks the length constants or the
 * [Required] rules; those take effect only when other code reads them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Common.Services;
using System.Web;
using SQLite;

namespace Common.Models.Generated
{	
	[JsonConverter(typeof(Attachment_JsonConverter))]
	public partial class Attachment : ModelEntity
	{

		#region Table Constants

			/// <summary>
			/// Length limits are compile-time constants for callers to compare against; the setters
			/// below accept strings of any length.
			/// </summary>
			[JsonIgnore]
			public const int DESCRIPTION_MAXLENGTH = -1;
			[JsonIgnore]
			public const int EXTERNALID_MAXLENGTH = 100;
			[JsonIgnore]
			public const int EXTERNALNUMBER_MAXLENGTH = 250;
			[JsonIgnore]
			public const int FILENAME_MAXLENGTH = 1000;
			[JsonIgnore]
			public const int FILEPATH_MAXLENGTH = -1;
			[JsonIgnore]
			public const int S3FILEPATH_MAXLENGTH = -1;

		#endregion

		#region JsonIgnore Properties

			/// <summary>
			/// Properties in this region carry [JsonIgnore] but not [Ignore], so SQLite-net still
			/// maps them to columns while the JSON attributes leave them out.
			/// </summary>
			[JsonIgnore]
			public string MimeType { get; set; }

			[JsonIgnore]
			public string AttachmentType { get; set; }

			[JsonIgnore]
			public int? BaseAttachmentId { get; set; }

			[JsonIgnore]
			public bool IsFavorite { get; set; } = false;

			[JsonIgnore]
			public bool WasDownloaded { get; set; } = false;

			/// <summary>
			/// DateTime is not nullable here, so an attachment that was never downloaded reports
			/// DateTime.MinValue rather than null, alongside WasDownloaded false.
			/// </summary>
			[JsonIgnore]
			public DateTime DownloadedDateTime { get; set; } = DateTime.MinValue;

		#endregion

		#region ModelEntity Properties

			/// <summary>
			/// Id is this table's SQLite primary key; the remaining overrides are plain
			/// auto-properties with no logic of their own.
			/// </summary>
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

			[Ignore]
			public IEnumerable<AppointmentAttachment> AppointmentAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<CallAttachment> CallAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<CallItemAttachment> CallItemAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<ContractAttachment> ContractAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<CustomerAttachment> CustomerAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<CustomerContactAttachment> CustomerContactAttachment { get; set; } 
			
			/// <summary>
			/// By default, [Required] on a string fails validation for null, empty or
			/// whitespace-only text, but the setter itself accepts all three.
			/// </summary>
			[Required]
			public string Description
			{
				get { return _description; }
				set
				{
					// Because string == compares content, assigning an equal but separate string
					// instance returns early and keeps the old reference.
					if (_description == value)
						return;

					_description = value;
				}
			}
			private string _description;

			/// <summary>
			/// int? == treats two nulls as equal, so setting null when already null returns early;
			/// the setter neither checks the id nor refreshes the DocumentType object.
			/// </summary>
			[ForeignKey]
			public int? DocumentTypeId
			{
				get { return _documentTypeId; }
				set
				{
					if (_documentTypeId == value)
						return;

					_documentTypeId = value;
				}
			}
			private int? _documentTypeId;

			[Ignore]
			public IEnumerable<EquipmentAttachment> EquipmentAttachment { get; set; } 
			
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

			[Required]
			public string FileName
			{
				get { return _fileName; }
				set
				{
					if (_fileName == value)
						return;

					_fileName = value;
				}
			}
			private string _fileName;

			[Required]
			public string FilePath
			{
				get { return _filePath; }
				set
				{
					if (_filePath == value)
						return;

					_filePath = value;
				}
			}
			private string _filePath;

			public int? FileSize { get; set; } 
			
			[Ignore]
			public IEnumerable<InspectionQuestionResult> InspectionQuestionResult { get; set; } 
			
			[Ignore]
			public IEnumerable<InspectionResult> InspectionResult { get; set; } 
			
			public DateTime? LastIntegratedDateTime { get; set; } 
			
			[Ignore]
			public IEnumerable<OrderAttachment> OrderAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<OrderLineAttachment> OrderLineAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<OrderSegmentAttachment> OrderSegmentAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<OrderTemplateNote> OrderTemplateNote { get; set; } 
			
			[Ignore]
			public IEnumerable<PurchaseOrderAttachment> PurchaseOrderAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<QuoteAttachment> QuoteAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<QuoteLineAttachment> QuoteLineAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<QuoteSegmentAttachment> QuoteSegmentAttachment { get; set; } 
			
			[Required]
			public string S3FilePath
			{
				get { return _s3FilePath; }
				set
				{
					if (_s3FilePath == value)
						return;

					_s3FilePath = value;
				}
			}
			private string _s3FilePath;

			[Ignore]
			public IEnumerable<ServiceTech> ServiceTech { get; set; } 
			
			[Ignore]
			public IEnumerable<Settings> Settings { get; set; } 
			
			[Ignore]
			public IEnumerable<Signature> Signature { get; set; } 
			
			[Ignore]
			public IEnumerable<SiteAttachment> SiteAttachment { get; set; } 
			
			[Ignore]
			public IEnumerable<SiteDetails> SiteDetails { get; set; } 
			
			public byte? VistaSMCo { get; set; } 
			
			[Ignore]
			public IEnumerable<Warehouse> Warehouse { get; set; } 
			

		#endregion

		#region Navigation Properties

			/// <summary>
			/// DocumentType is kept apart from DocumentTypeId, so changing either one leaves the
			/// other as it was.
			/// </summary>
			[Ignore]
			public DocumentType DocumentType { get; set; }

		#endregion

	}
}
