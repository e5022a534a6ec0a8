/*
 * Control that holds a Liked flag as a dependency property and a LikeCommand that flips it. The
 * control is its own DataContext, so its XAML binds to both. Setting the flag through the CLR
 * wrapper also raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App.Messaging;
using Commanding;

namespace Elsaria.Wpf.Shapes
{
	public sealed partial class LikeUserControl : UserControl, INotifyPropertyChanged
	{
		public bool Liked
		{
			get
			{
				return (bool)base.GetValue(LikeUserControl.LikedProperty);
			}
			set
			{
				base.SetValue(LikeUserControl.LikedProperty, value);
				// Only sets made through this wrapper raise PropertyChanged; bindings and SetValue
				// calls write the dependency property directly and skip this line.
				this.OnPropertyChanged("Liked");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyChanged]
		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public LikeUserControl()
		{
			this.InitializeComponent();
			// LikeCommand raises no change notification, so it is assigned before DataContext is
			// set, which lets bindings that resolve against this control read it.
			this.LikeCommand = new RelayCommand(new Action<object>(this.Like), null);
			base.DataContext = this;
		}

		private void Like(object obj)
		{
			this.Liked = !this.Liked;
		}

		/// <summary>
		/// Registered without metadata, so Liked starts false.
		/// </summary>
		public static readonly DependencyProperty LikedProperty = DependencyProperty.Register("Liked", typeof(bool), typeof(LikeUserControl));

		public ICommand LikeCommand { get; set; }
	}
}
