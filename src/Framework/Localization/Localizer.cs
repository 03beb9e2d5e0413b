namespace TORSATRA.Framework.Localization
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using TORSATRA;
	using TORSATRA.Framework;

	/// <summary>
	/// Process-wide list of token replacements applied to localized text; the static list is not
	/// locked.
	/// </summary>
	internal static class Localizer
	{
		#region Properties

		private static List<Replacement> replacements = new List<Replacement>();

		public static List<Replacement> Replacements
		{
			get { return Localizer.replacements; }
		}

		#endregion Properties

		#region Public Methods

		#region Cleanup

		public static void Dispose()
		{
			replacements.Clear();
		}

		#endregion Cleanup

		/// <summary>
		/// Linear search with exact, case-sensitive matching; the first match wins.
		/// </summary>
		private static Replacement Find(string token)
		{
			Replacement result = null;

			foreach (Replacement item in replacements)
			{
				if (item.Token == token)
				{
					result = item;
					break;
				}//if (item.Token == token)
			}//foreach (Replacement item in replacements)

			return result;
		}

		/// <summary>
		/// An unknown token is registered with an empty value, so later lookups find it and
		/// SetReplacement can fill it in.
		/// </summary>
		public static string GetReplacement(string token)
		{
			Replacement replacement = Find(token);
			if (replacement == null)
			{
				replacement = new Replacement(token, String.Empty);
				replacements.Add(replacement);

				return String.Empty;
			}//if (replacement == null)

			return replacement.Value;
		}

		public static void SetReplacement(string token, string value)
		{
			Replacement replacement = Find(token);
			if (replacement == null)
			{
				replacement = new Replacement(token, value);
				replacements.Add(replacement);
				return;
			}//if (replacement == null)

			replacement.Value = value;
		}

		/// <summary>
		/// Replacements run only when the text holds a pipe, so tokens without one are never
		/// substituted. Replacements apply in list order, so one value can feed a later token.
		/// </summary>
		public static string Replace(string text)
		{
			//check to see if we have to bother
			if (text.Contains("|") == true)
			{
				//run through all possible replacement for things
				//that may or may not be there
				foreach (Replacement item in replacements)
				{
					text = text.Replace(item.Token, item.Value);
				}//foreach (Replacement item in replacements)
			}//if (text.Contains("|") == true)

			return text;
		}

		/// <summary>
		/// Localize the text with all available replacements.
		/// Then, run the text through String.Format with the list of args.
		/// Anything in the major context of the "args" array will be inserted.
		/// This function MUST live on the client because it will require
		/// the need to insert client specific data
		/// </summary>
		/// <param name="text"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static string Localize(string text, params object[] args)
		{
			text = Localizer.Replace(text);

			// String.Format runs only when args are given, so braces in text without args stay
			// literal; with args, stray braces make it throw.
			if (args.Length > 0)
			{
				return String.Format(text, args);
			}// if (args.Length > 0)

			return text;
		}

		#endregion Public Methods

		#region Nested Classes

		public class Replacement
		{
			#region Variables

			private string token = String.Empty;
			private string value = String.Empty;

			#endregion Variables

			#region Properties

			public string Token
			{
				get { return token; }
			}

			public string Value
			{
				get { return value; }
				set { this.value = value; }
			}

			#endregion Properties

			#region Public Methods

			public Replacement(string token, string value)
			{
				this.token = token;
				this.value = value;
			}

			#endregion Public Methods
		}//class Replacement

		#endregion Nested Classes
	}//class Localizer
}//namespace
