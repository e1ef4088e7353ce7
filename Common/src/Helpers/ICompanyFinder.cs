/*
 * Contract for finding a company identifier of type T for a model type and for checking a given
 * identifier against it.
 */
using Common.Models;
using System.Linq.Expressions;

namespace Common.Helpers
{
	public interface ICompanyFinder<T>
	{
		T GetCompanyIdentifier<TModel>() where TModel : class, ISQLiteModel;

		bool DoesMatchCompanyIdentifier(T cid);
	}
}
