using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using mshtml;

namespace SoundBox2014.VisualRenderers
{
	/// <summary>
	/// Shows web pages in a browser that fills the shared grid. The page's document is handed on
	/// with PageLoadedEvent once it has loaded.
	/// </summary>
	class BrowserRenderer : BaseRenderer
	{
		private const string BLANK_PAGE = "about:blank";
		private readonly WebBrowser _browser;

		public event EventHandler<HTMLDocument> PageLoadedEvent;

		public BrowserRenderer(Grid grid)
			: base(grid)
		{
			_browser = new WebBrowser { Visibility = Visibility.Collapsed };
			_browser.LoadCompleted += BrowserLoadCompleted;
			_grid.Children.Add(_browser);
		}

		public void Navigate(string url)
		{
			_browser.Navigate(url);
		}

		/// <summary>
		/// The browser is a window of its own and draws over anything else in the grid, so it is
		/// collapsed, and the page is unloaded so that nothing on it keeps playing.
		/// </summary>
		public override void Hide()
		{
			_browser.Visibility = Visibility.Collapsed;
			if (_browser.Source != null && _browser.Source.OriginalString != BLANK_PAGE)
			{
				_browser.Navigate(BLANK_PAGE);
			}
		}

		public override void Show()
		{
			_browser.Visibility = Visibility.Visible;
		}

		private void BrowserLoadCompleted(object sender, NavigationEventArgs e)
		{
			if (e.Uri != null && e.Uri.OriginalString == BLANK_PAGE)
			{
				return;
			}
			PageLoadedEvent?.Invoke(this, _browser.Document as HTMLDocument);
		}
	}
}
