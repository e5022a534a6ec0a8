/*
 * Page view model that sets a fixed page id and turns off main scrolling.
 */
using Api.Methods;

namespace App.Security.Keys
{
	internal sealed class WaitingDataContext : ViewModelBase
	{
		public WaitingDataContext()
		{
			PageSettings.Id = "Waiting";
			PageSettings.MainScrollEnabled = false;
		}
	}
}
