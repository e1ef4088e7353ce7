/*
 * Factory contract for new ISQLiteModel instances and LocalChange records. By default the user id
 * is -1 and shouldUseNegativeId is true.
 */
using Common.Models;
using Common.Models.Generated;

namespace Common
{
	public interface IModelFactory
	{
		T CreateNew<T>(int currentUserId = -1, bool shouldUseNegativeId = true) where T : ISQLiteModel, new();
		LocalChange CreateNewLocalChange<T>(T model, string propertyName, string oldValue, string newValue, int currentUserId = -1, bool shouldUseNegativeId = true) where T : ISQLiteModel, new();
	}
}
