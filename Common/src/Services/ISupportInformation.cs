/*
 * Exposes read-only support contact details, with separate phone and email entries for the UK and
 * Europe.
 */
namespace Common.Services
{
	public interface ISupportInformation
	{
		string PhoneNumber { get; }
		string UKPhoneNumber { get; }
		string EuropePhoneNumber { get; }
		string Email { get; }
		string EuropeEmail { get; }
		string CompanyName { get; }
		string Website { get; }
	}
}
