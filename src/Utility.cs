/*
 * Runtime helpers: one creates an Action instance from a type name looked up by reflection, the
 * other runs a regular expression over an expression string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace DriverLib.Engine
{
	public static class Utility
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Action CreateAction(string key)
		{
			string typeName = string.Concat("", key, "");
			// Type.GetType returns null when the name cannot be resolved, and then null is
			// returned instead of throwing.
			Type type = Type.GetType(typeName);
			if (type == null)
			{
				return null;
			}
			// Uses the public parameterless constructor; the as cast yields null if the created
			// object is not an Action.
			return Activator.CreateInstance(type) as Action;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string AnalysisExpression(System.Collections.Generic.Dictionary<string, string> outVars, string express)
		{
			string expression = express;
			string input = expression;
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("");
			// The matches are recomputed on each pass, and each Result value is discarded; the
			// input string is returned as given.
			for (int i = 0; i < regex.Matches(expression).Count; i++)
			{
				_ = regex.Matches(expression)[i].Result("");
			}
			return input;
		}
	}
}
