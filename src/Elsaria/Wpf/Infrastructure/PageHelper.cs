/*
 * Resolves the page manager once, when the class is first used, and closes all pages through it.
 */
using Commanding;
using System.Collections.Generic;

namespace Elsaria.Wpf.Infrastructure
{
	public static class PageHelper
	{
		private static readonly IPageManager pageManager = ServiceLocator.Current.ResolveRequired<IPageManager>();

        private static Dictionary<string, object> pageCache = new Dictionary<string, object>();

		public static void ClearPages()
		{
			pageManager.CloseAll();
		}
	}
}
