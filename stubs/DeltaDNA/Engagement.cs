// Stand-in for the DeltaDNA SDK: Engagement, a decision point with its parameters and the response it got.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class Engagement
	{
		public string DecisionPoint { get; private set; }
		public Dictionary<string, object> Parameters { get; private set; }
		/// <summary>The response, null until the engagement is answered.</summary>
		public Dictionary<string, object> JSON { get; internal set; }

		public Engagement(string decisionPoint)
		{
			DecisionPoint = decisionPoint;
			Parameters = new Dictionary<string, object>();
		}

		public Engagement AddParam(string key, object value)
		{
			Parameters[key] = value;
			return this;
		}
	}
}
