using System;

namespace App.Security.Keys
{
	using App.Publishing.Talvotia;

	/// <summary>
	/// Keeps objects per thread and type.
	/// </summary>
	internal sealed partial class ThreadStateRegistry : ILifetimeManager
	{
		public ThreadStateRegistry()
		{
		}

		public static System.Collections.Generic.Dictionary<ThreadTypeKey, object> ThreadStates = new System.Collections.Generic.Dictionary<ThreadTypeKey, object>();

		/// <summary>
		/// Key made of a thread and a type.
		/// </summary>
		public partial struct ThreadTypeKey : System.IDisposable
		{
			/// <summary>
			/// The thread.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private System.Threading.Thread thread;
			/// <summary>
			/// The type.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private System.Type type;

			public System.Threading.Thread Thread
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return this.thread;
				}

				[System.Diagnostics.DebuggerHidden]
				set
				{
					this.thread = value;
				}
			}

			public System.Type Type
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return this.type;
				}

				[System.Diagnostics.DebuggerHidden]
				set
				{
					this.type = value;
				}
			}
		}
	}
}
