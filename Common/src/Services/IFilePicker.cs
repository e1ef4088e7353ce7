/*
 * Contract for letting the user pick a file, returned asynchronously as FileData.
 */
using System.Threading.Tasks;
using Common.Models;

namespace Common.Services
{
	public interface IFilePicker
	{
		Task<FileData> PickFile();
	}
}
