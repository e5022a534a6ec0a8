// Stands in for CefSharp.Wpf's ChromiumWebBrowser: no Chromium here, WPF's own WebBrowser shows the address.
using System;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    /// <summary>A browser control that navigates to <see cref="Address"/> whenever it is set.</summary>
    public class ChromiumWebBrowser : ContentControl
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser), new PropertyMetadata(null, OnAddressChanged));

        private readonly WebBrowser browser = new WebBrowser();

        public ChromiumWebBrowser()
        {
            Cef.IsInitialized = true;
            Focusable = true;
            Content = browser;
        }

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        private static void OnAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (Uri.TryCreate(e.NewValue as string, UriKind.Absolute, out Uri uri))
                ((ChromiumWebBrowser)d).browser.Navigate(uri);
        }
    }
}
