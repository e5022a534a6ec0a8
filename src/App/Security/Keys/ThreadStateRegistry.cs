using System;

namespace App.Security.Keys
{
	using App.Publishing;
	using ILifetimeManager = LightInject.ILifetime;

	/// <summary>
	/// Keeps objects per thread and type.
	/// </summary>
	internal sealed partial class ThreadStateRegistry : ILifetimeManager
	{
		public ThreadStateRegistry()
		{
		}

		public static System.Collections.Generic.Dictionary<ThreadTypeKey, object> ThreadStates = new System.Collections.Generic.Dictionary<ThreadTypeKey, object>();

		private System.Type type;

		/// <summary>
		/// One instance per thread for the registration this lifetime belongs to.
		/// </summary>
		public object GetInstance(Func<object> createInstance, LightInject.Scope scope)
		{
			lock (ThreadStates)
			{
				object instance;
				var key = new ThreadTypeKey { Thread = System.Threading.Thread.CurrentThread, Type = this.type };
				if (this.type != null && ThreadStates.TryGetValue(key, out instance))
					return instance;
				instance = createInstance();
				this.type = instance.GetType();
				ThreadStates[new ThreadTypeKey { Thread = key.Thread, Type = this.type }] = instance;
				return instance;
			}
		}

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

			/// <summary>
			/// Forgets the object kept for this thread and type.
			/// </summary>
			public void Dispose()
			{
				lock (ThreadStates)
					ThreadStates.Remove(this);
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
