/*
 * Declares an empty internal class whose constructor does nothing.
 */
using UnityEngine;


namespace AssemblyCSharp
{
	internal class Policy
	{
		public Policy ()
		{
		}
	}
}
