/*
 * Holds a display flag that starts true and a command that flips it. Each change raises
 * PropertyChanged so that bound views refresh. The command is created in the constructor and
 * ignores its parameter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using App.Messaging;
using Commanding;

namespace App.Security.Keys
{
	internal sealed class RialiToggleViewModel : INotifyPropertyChanged
	{
		public ICommand SwitchRialiAndArziCommand
		{
			get
			{
				return this.switchRialiAndArziCommand;
			}
			set
			{
				this.switchRialiAndArziCommand = value;
			}
		}

		public RialiToggleViewModel()
		{
			this.SwitchRialiAndArziCommand = new RelayCommand(new Action<object>(this.ToggleRiali), null);
		}

		public bool ShowRiali
		{
			get
			{
				return this.showRiali;
			}
			set
			{
				this.showRiali = value;
				// Raised on every set, even when the new value equals the old one.
				this.NotifyPropertyChanged("ShowRiali");
			}
		}

		private void ToggleRiali(object parameter)
		{
			this.ShowRiali = !this.ShowRiali;
		}

		/// <summary>
		/// The event is implemented explicitly, so subscribers must reach it through
		/// INotifyPropertyChanged, as WPF binding does.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				this.propertyChanged += value;
			}
			remove
			{
				this.propertyChanged -= value;
			}
		}

		[NotifyChanged]
		protected void NotifyPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// handler list, even if a subscriber detaches in between.
			PropertyChangedEventHandler handler = this.propertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICommand switchRialiAndArziCommand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool showRiali = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PropertyChangedEventHandler propertyChanged;
	}
}
