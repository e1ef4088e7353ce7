/*
 * Audit fields shared by stored records: who created and last updated each one, and when, plus
 * soft-deletion state.
 */
using System;

namespace Pelravel.Common.Models
{
    public interface IDatabaseModel : IIdentifiableObject
    {
        DateTime CreatedDateTime { get; set; }
        int CreatedUserId { get; set; }
        DateTime LastUpdatedDateTime { get; set; }
        int LastUpdatedUserId { get; set; }
        DateTime? DeletedDateTime { get; set; }
        bool IsDeleted { get; set; }
    }
}
