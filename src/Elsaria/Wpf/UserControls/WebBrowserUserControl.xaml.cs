/*
 * Page control that passes its address and title to the base as a string array and points the
 * embedded browser at the address.
 */
using System.Windows.Input;
using Api.Methods;
using Api.RequestKeys;
using Elsaria.Wpf.Infrastructure;

namespace Elsaria.Wpf.UserControls
{
	public sealed partial class WebBrowserUserControl : BaseUserControl
	{
		/// <summary>
		/// The order must match WebBrowserDataContext, which reads entry 0 as the page id and entry
		/// 1 as the title, so the address becomes the page id.
		/// </summary>
		public WebBrowserUserControl(string address, string pageTitle) : base(new string[]
		{
			address,
			pageTitle
		})
		{
			this.InitializeComponent();
			this.WebBrowser.Address = address;
			this.WebBrowser.Focus();
		}

		protected override ViewModelBase GetDataContext()
		{
			return new WebBrowserDataContext();
		}

		private void WebBrowser_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Marking the left click handled stops it from bubbling up to ancestor elements.
			e.Handled = true;
		}
	}
}
