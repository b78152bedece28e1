/*
 * Stores words in a prefix tree. AddWord walks from the root, adds a TreeNode for each missing
 * character and flags the last node. Find and GetMatches walk a prefix with FindNode, and
 * GetMatches then collects the word at every flagged node below it by depth-first recursion.
 */
using System;
using System.Collections.Generic;

namespace Underline
{
	/// <summary>
	/// The dictionary as a prefix tree of TreeNodes.
	/// </summary>
	public class Trie
	{
		private TreeNode root = new TreeNode(' ');
		
		public void AddWord(string word)
		{
			TreeNode node = root;
			
			foreach(char c in word)
			{
				TreeNode child = node.GetChild(c);
				
				if(child == null)
				{
					child = new TreeNode(c);
					node.Subtree.Add(child);
				}
				
				node = child;
			}
			
			// The empty word flags the root itself, so GetMatches("") then includes "". A prefix
			// that is itself a word is returned among its matches.
			node.AWordEndsHere = true;
		}
		
		// true when some word starts with the prefix
		public bool Find(string prefix)
		{
			return FindNode(prefix) != null;
		}
		
		// the words that start with the prefix
		public List<string> GetMatches(string prefix)
		{
			List<string> matches = new List<string>();
			TreeNode node = FindNode(prefix);
			
			if(node != null)
			{
				AddMatches(node, prefix, matches);
			}
			
			return matches;
		}
		
		public void ClearList()
		{
			root = new TreeNode(' ');
		}
		
		private TreeNode FindNode(string prefix)
		{
			TreeNode node = root;
			
			for(int i = 0; i < prefix.Length && node != null; i++)
			{
				node = node.GetChild(prefix[i]);
			}
			
			return node;
		}
		
		private void AddMatches(TreeNode node, string word, List<string> matches)
		{
			if(node.AWordEndsHere)
			{
				matches.Add(word);
			}
			
			foreach(TreeNode child in node.Subtree)
			{
				AddMatches(child, word + child.Char, matches);
			}
		}
	}
}
