// Stand-in for the app store's billing service, not rebuilt: every purchase and restore answers
// unpaid through its callback, unless a test's own call sets it to answer paid. It grants nothing.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class Store
	{
		static bool answerPaid;
		static readonly List<string> owned = new List<string>();

		public static void SetAnswerPaidForTests(bool paid) { answerPaid = paid; }

		/// <summary>Answers whether the product was paid for.</summary>
		public static void Purchase(string productId, Action<string, bool> onResult)
		{
			if (answerPaid) owned.Add(productId);
			onResult(productId, answerPaid);
		}

		/// <summary>Answers the products the store says were bought before, none while unpaid.</summary>
		public static void Restore(Action<string[]> onResult)
		{
			onResult(answerPaid ? owned.ToArray() : new string[0]);
		}
	}
}
