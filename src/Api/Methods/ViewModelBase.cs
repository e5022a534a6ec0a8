using System.ComponentModel;
using System.Runtime.CompilerServices;
using Api.RequestKeys;
using App.Messaging;
using Api.Device;
using Commanding;

namespace Api.Methods
{
	/// <summary>
	/// Base of the view models: change notification, the parameters a page is opened with, the page
	/// settings the main window reads, and the dialog service.
	/// </summary>
	public class ViewModelBase : INotifyPropertyChanged
	{
		public delegate void ParametersAssignedHandler(object parameters);

		public event PropertyChangedEventHandler PropertyChanged;

		public event ParametersAssignedHandler ParametersAssigned;

		private object parameters;

		private IMessenger mainShell;

		public object Parameters
		{
			get
			{
				return this.parameters;
			}
			set
			{
				this.parameters = value;
				this.ParametersAssigned?.Invoke(value);
			}
		}

		public ViewSettings PageSettings { get; } = new ViewSettings();

		public IMessenger MainShell
		{
			get
			{
				return this.mainShell ?? (this.mainShell = ServiceLocator.Current.ResolveRequired<IMessenger>());
			}
		}

		[NotifyChanged]
		protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
