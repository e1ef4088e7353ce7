/*
 * Specializes ICompanyFinder with byte identifiers. GetSMCo takes no input, and every other getter
 * derives its byte from an smco byte.
 */
namespace Common.Helpers
{
	public interface IVistaCompanyFinder : ICompanyFinder<byte>
	{
		byte GetSMCo();
		byte GetJCCo(byte smco);
		byte GetINCo(byte smco);
		byte GetEMCo(byte smco);
		byte GetARCo(byte smco);
		byte GetGLCo(byte smco);
		byte GetPRCo(byte smco);
		byte GetEMGroup(byte smco);
		byte GetMatlGroup(byte smco);
		byte GetPhaseGroup(byte smco);
		byte GetVendorGroup(byte smco);
	}
}
