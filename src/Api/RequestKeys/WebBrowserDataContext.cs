/*
 * Page view model that takes a string array as its parameters, using entry 0 as the page id and
 * entry 1 as the title, and turns off main scrolling.
 */
using Api.Methods;

namespace Api.RequestKeys
{
	internal sealed class WebBrowserDataContext : ViewModelBase
	{
		public WebBrowserDataContext()
		{
			base.ParametersAssigned += this.OnParametersAssigned;
		}

		private void OnParametersAssigned(object parameters)
		{
			string[] idAndTitle = parameters as string[];
			// Parameters that are null or not a string array leave the page settings as they were.
			if (idAndTitle != null)
			{
				// The array needs at least two entries, or indexing entry 1 throws.
				PageSettings.Id = idAndTitle[0];
				PageSettings.Title = idAndTitle[1];
				PageSettings.MainScrollEnabled = false;
			}
		}
	}
}
