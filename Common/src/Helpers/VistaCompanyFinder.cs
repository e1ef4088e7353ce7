/*
 * Resolves company and group codes (all bytes) from one VistaCompanyInfo supplied at construction.
 * GetSMCo is the key: every other getter returns 0 unless the caller's SMCo matches the current
 * company's SMCo. GetCompanyIdentifier picks the code that matches a model type.
 */
using Common.Models.Generated;

namespace Common.Helpers
{
	public class VistaCompanyFinder : IVistaCompanyFinder, ICompanyFinder<byte>
	{
		protected VistaCompanyInfo _current;

		public VistaCompanyFinder(VistaCompanyInfo vci)
		{
			_current = vci;
		}

		/// <summary>
		/// Types must match exactly: Vendor maps to the vendor group, Resource to EMCo and
		/// Inventory to the material group. Subclasses and all other types get SMCo.
		/// </summary>
		public byte GetCompanyIdentifier<TModel>() where TModel : class, Models.ISQLiteModel
		{
			var vistaSMCo = GetSMCo();

			if (typeof(TModel) == typeof(Vendor))
			{
				return GetVendorGroup(vistaSMCo);
			}

			if(typeof(TModel) == typeof(Resource))
			{
				return GetEMCo(vistaSMCo);
			}

			if(typeof(TModel) == typeof(Inventory))
			{
				return GetMatlGroup(vistaSMCo);
			}

			return vistaSMCo;
		}

		public byte GetSMCo()
		{
			// Returns 0 when no company info was supplied or its SMCo is null.
			return _current?.VistaSMCo ?? 0;
		}

		/// <summary>
		/// The matched company's value is read through .Value and cast to byte. The field must
		/// therefore be set whenever the SMCo matches.
		/// </summary>
		public byte GetJCCo(byte vistaSMCo)
		{
			if(!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaJCCo.Value;
		}

		public byte GetINCo(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaINCo.Value;
		}

		public byte GetEMCo(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaEMCo.Value;
		}

		public byte GetARCo(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaARCo.Value;
		}

		public byte GetGLCo(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaGLCo.Value;
		}

		public byte GetPRCo(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaPRCo.Value;
		}

		public byte GetEMGroup(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaEMGroup.Value;
		}

		public byte GetMatlGroup(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaMatlGroup.Value;
		}

		public byte GetPhaseGroup(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaPhaseGroup.Value;
		}

		public byte GetVendorGroup(byte vistaSMCo)
		{
			if (!DoesMatchCompanyIdentifier(vistaSMCo))
			{
				return (byte)0;
			}

			return (byte)_current.VistaVendorGroup.Value;
		}

		public bool DoesMatchCompanyIdentifier(byte vistaSMCo)
		{
			// The null check comes first. With no company info, GetSMCo returns 0, so without it a
			// call with 0 would count as a match.
			return (_current != null && GetSMCo() == vistaSMCo);
		}
	}
}
