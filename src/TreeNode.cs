/*
 * Node of a character tree: each node holds one character and its child nodes, and AWordEndsHere
 * marks where a stored word ends.
 */
using System;
using Sce.PlayStation.Core;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
namespace Underline{
	public class TreeNode
	{
		public char Char;
		public bool AWordEndsHere;
		public List<TreeNode> Subtree;
		public TreeNode (char c)
		{
			Char = c;
			Subtree = new List<TreeNode> ();
		}
		public TreeNode (char c, bool wordends):this(c)
		{
			AWordEndsHere = wordends;
		}
		/// <summary>
		/// Scans the children in order and returns the first one with the given character, or null
		/// if there is none.
		/// </summary>
		public TreeNode GetChild(char c)
		{
			if(Subtree.Count != 0)
			{
				foreach(var node in Subtree)
				{
					if(node.Char == c)
						return node;
				}
			}
			
			return null;
			
			
		}
	}
}
