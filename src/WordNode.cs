using System.Collections.Generic;
using Sce.PlayStation.Core;

namespace Underline
{
	/// <summary>
	/// A word the solver found on the board, with its tiles' positions.
	/// </summary>
	public class WordNode
	{
		/// <summary>
		/// Nothing here keeps the length of word equal to the count of letters.
		/// </summary>
		public string word;
		public List<Vector2i> letters = new List<Vector2i>();
	}
}
