using System;

namespace WeldeVia.Definitions
{
	/// <summary>
	/// Holds an id that is set once in the constructor and a range from Von to Bis that can be
	/// changed.
	/// </summary>
	public class ZuordnungIntervall
	{
		public UInt32 Id  { get; private set; }
		public UInt32 Von { get; set; }
		public UInt32 Bis { get; set; }

		public ZuordnungIntervall(UInt32 id)
		{
			Id = id;
		}
	}
}
