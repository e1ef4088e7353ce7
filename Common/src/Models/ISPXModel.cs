namespace Common.Models
{
	/// <summary>
	/// A server entity as CompanyConnection deletes it: by Id, and soft-deleted through IsDeleted.
	/// </summary>
	public interface ISPXModel
	{
		int Id { get; set; }
		bool IsDeleted { get; set; }
	}
}
