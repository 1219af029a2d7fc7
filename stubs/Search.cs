// Stand-in for the product's search library (BrariVan.Core.Search), which can't be had here.
using System;

namespace BrariVan.Core.Search
{
	/// <summary>
	/// Made from search terms; tells whether a text matches them.
	/// </summary>
	public class SearchHandler
	{
		private readonly string[] _words;

		public SearchHandler(string searchTerms)
		{
			this._words = (searchTerms ?? string.Empty).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// True when each word of the terms occurs in the text, ignoring case; no terms match
		/// everything.
		/// </summary>
		public bool Matches(string text)
		{
			foreach (string word in this._words)
			{
				if (text == null || text.IndexOf(word, StringComparison.OrdinalIgnoreCase) < 0)
				{
					return false;
				}
			}
			return true;
		}
	}
}
