using System;
using System.Windows;
using ExtensionMethods;

namespace OctopartGUI
{
    public partial class SearchResult : Window
    {
        // Opens Octopart's search for the sanitized text; an empty text opens the empty search.
        public SearchResult(string search)
        {
            InitializeComponent();
            Browser.Navigate(new Uri("https://octopart.com/search?q=" + search.Sanitize()));
        }
    }
}
