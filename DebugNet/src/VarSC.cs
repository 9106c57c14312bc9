using System;


namespace DebugNet {
	/// <summary>
	/// SC to PXM Index conversion Class
	/// </summary>
	class VarSc {
		/// <summary>
		/// Holds only Index and Ch; both start at zero until assigned.
		/// </summary>
		public VarSc() { }

		/// <summary>
		/// Index
		/// </summary>
		internal int Index;
		/// <summary>
		/// Variable Type ID
		/// If PXM,
		/// 0 : Character
		/// 1 : Array
		/// 5 : pharse
		/// 
		/// </summary>
		internal int Ch;

	}
}
