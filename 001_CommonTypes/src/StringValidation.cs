/*
 * Checks user-entered strings against a blocklist of punctuation and tab characters.
 * isValidGameString rejects a string as soon as one character is blocked, so an empty string
 * passes.
 */
using System;

namespace CommonTypes
{
	public class StringValidation
	{
		public static bool isValidChar(Char c)
		{
			switch(c) 
			{
				case '/':
				case '\t':
				case ':':
				case ';':
				case '<':
				case '[':
				case '=':
				case ']':
				case '>':
				case '?':
				case '@':
				case '$':
				case '#':
				case '%':
				case '^':
				case '&':
				case '*':
				case '(':
				case ')':
				case '!':
				case '"':
				case '+':
				case '\'':
				case ',':
				case '{':
				case '}':
				case '\\':
				case '|':
					return false;

                default:
                    return true;

			}
		}

		public static bool isValidGameString(string text)
		{
			foreach(Char c in text)
			{
				if (isValidChar(c)==false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns true once a character other than ' ' is found, so empty or all-space names fail,
		/// while a tab counts as content.
		/// </summary>
		public static bool notAllSpaces(string name)
		{
			foreach(char c in name)
			{
				if (c != ' ')
				{
					return true;
				}
			}

			return false;
		}
	}
}
