/*
 * Raises the static OnUpdate event, with a null sender, for every handler subscribed.
 */
using System;

namespace TikiTerror.Util
{
	public class StaticUpdateDispatch
	{
		public static event EventHandler OnUpdate;

		public StaticUpdateDispatch()
		{
		}

		public static void Update()
		{
			if(OnUpdate != null)
				OnUpdate(null, EventArgs.Empty);
		}
	}
}
