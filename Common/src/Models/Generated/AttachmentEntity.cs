/*
 * Contract for entities holding an optional attachment id.
 */
namespace Common.Models.Generated
{
    public interface AttachmentEntity
    {
        int? AttachmentId { get; set; }
    }
}
