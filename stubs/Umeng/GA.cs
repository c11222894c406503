// Stand-in for Umeng's analytics (Umeng.GA): records each payment and purchase event and prints it, nothing else.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Umeng
{
	public static class GA
	{
		public enum PaySource
		{
			AppStore
		}

		public static List<string> Events = new List<string>();

		public static void Pay(double cash, PaySource source, string item, int amount, double price)
		{
			Record(string.Format(CultureInfo.InvariantCulture, "GA.Pay {0} {1} {2} {3} {4:0.######}", cash, source, item, amount, price));
		}

		public static void Buy(string item, int amount, double price)
		{
			Record(string.Format(CultureInfo.InvariantCulture, "GA.Buy {0} {1} {2}", item, amount, price));
		}

		static void Record(string line)
		{
			Events.Add(line);
			Console.WriteLine(line);
		}
	}
}
