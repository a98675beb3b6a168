/*
 * Lists two core update versions, marked Serializable so they can be serialized.
 */
using System;

namespace Brideno.Registration.Data
{
	[Serializable]
	public enum CoreUpdateVer
	{
		v30,
		v31
	}
}
