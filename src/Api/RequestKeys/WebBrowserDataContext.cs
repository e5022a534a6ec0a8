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
			string[] array = parameters as string[];
			if (array != null)
			{
				PageSettings.Id = array[0];
				PageSettings.Title = array[1];
				PageSettings.MainScrollEnabled = false;
			}
		}
	}
}
