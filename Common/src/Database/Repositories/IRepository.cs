/*
 * Base contract for repositories: a read-only initialized flag and a parameterless Dirty call.
 */
namespace Common.Database.Repositories
{
	public interface IRepository
	{
		bool IsInitialized { get; }
		void Dirty();
	}
}
