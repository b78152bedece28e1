// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
// The PlayStation Store is a billing service: this stand-in answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Sce.PlayStation.Core.Environment;

namespace Sce.PlayStation.Core.Services
{
	public enum InAppPurchaseCommand { None, GetProductInfo, GetTicketInfo, Purchase, Consume }
	public enum InAppPurchaseTicketType { Consumable, NonConsumable }

	public class InAppPurchaseProduct
	{
		public string Label { get; internal set; }
		public string Name { get; internal set; }
		public string Price { get; internal set; }
		public InAppPurchaseTicketType TicketType { get; internal set; }
		public bool IsTicketValid { get; internal set; }
		public int ConsumableTicketCount { get; internal set; }
	}

	public class InAppPurchaseProductList
	{
		private readonly Dictionary<string, InAppPurchaseProduct> products = new Dictionary<string, InAppPurchaseProduct>();
		public InAppPurchaseProduct this[string label] { get { return products[label]; } }
		internal bool Has(string label) { return products.ContainsKey(label); }
		internal void Add(InAppPurchaseProduct p) { products[p.Label] = p; }
	}

	public class InAppPurchaseDialog : IDisposable
	{
		// For tests only: the next Purchase finishes OK with one consumable ticket (then this is reset).
		public static bool NextPurchasePaidForTests;

		private static readonly List<InAppPurchaseDialog> running = new List<InAppPurchaseDialog>();
		private bool paid;
		private string label;

		public InAppPurchaseProductList ProductList { get; private set; }
		public CommonDialogState State { get; private set; }
		public CommonDialogResult Result { get; private set; }
		public InAppPurchaseCommand Command { get; private set; }
		public bool IsProductInfoComplete { get; private set; }
		public bool IsTicketInfoComplete { get; private set; }

		public InAppPurchaseDialog()
		{
			ProductList = new InAppPurchaseProductList();
			if (!File.Exists("/Application/app.xml"))
				return;
			foreach (XElement e in XDocument.Load("/Application/app.xml").Descendants("product"))
			{
				InAppPurchaseProduct p = new InAppPurchaseProduct();
				p.Label = (string)e.Attribute("label") ?? "";
				p.Name = (string)e.Element("name") ?? (string)e.Attribute("name") ?? "";
				// No store is asked, so the price stays empty and the products come only from
				// app.xml, whereas the SDK fills them from the PlayStation Store.
				p.Price = "";
				p.TicketType = (string)e.Attribute("type") == "consumable" ? InAppPurchaseTicketType.Consumable : InAppPurchaseTicketType.NonConsumable;
				ProductList.Add(p);
			}
		}

		/// <summary>
		/// The labels are ignored. No store dialog is shown, unlike the SDK: the command simply
		/// finishes at the next CheckEvents.
		/// </summary>
		public void GetProductInfo(string[] labels) { Start(InAppPurchaseCommand.GetProductInfo, null); }
		public void GetTicketInfo() { Start(InAppPurchaseCommand.GetTicketInfo, null); }

		public void Purchase(string label)
		{
			if (!IsProductInfoComplete || !IsTicketInfoComplete)
				throw new InvalidOperationException("Product and ticket info are not complete");
			Start(InAppPurchaseCommand.Purchase, label);
			paid = NextPurchasePaidForTests;
			NextPurchasePaidForTests = false;
		}

		public void Consume(string label) { Start(InAppPurchaseCommand.Consume, label); }

		private void Start(InAppPurchaseCommand command, string label)
		{
			if (State == CommonDialogState.Running)
				throw new InvalidOperationException("A command is running");
			if (label != null && !ProductList.Has(label))
				throw new ArgumentException("Unknown product: " + label);
			Command = command;
			this.label = label;
			State = CommonDialogState.Running;
			running.Add(this);
		}

		// Called each frame by SystemEvents.CheckEvents: running commands finish.
		internal static void Step()
		{
			foreach (InAppPurchaseDialog d in running.ToArray())
				d.Finish();
			running.Clear();
		}

		private void Finish()
		{
			Result = CommonDialogResult.OK;
			if (Command == InAppPurchaseCommand.GetProductInfo)
				IsProductInfoComplete = true;
			else if (Command == InAppPurchaseCommand.GetTicketInfo)
				IsTicketInfoComplete = true;
			else
			{
				InAppPurchaseProduct p = ProductList[label];
				// A purchase gives a ticket only when NextPurchasePaidForTests was set. Otherwise
				// it finishes Canceled, so a real buyer's payment never happens here.
				if (Command == InAppPurchaseCommand.Purchase && paid)
				{
					p.IsTicketValid = true;
					p.ConsumableTicketCount = 1;
				}
				else if (Command == InAppPurchaseCommand.Consume && p.IsTicketValid && p.ConsumableTicketCount > 0)
				{
					p.IsTicketValid = false;
					p.ConsumableTicketCount = 0;
				}
				else
					Result = CommonDialogResult.Canceled;
				paid = false;
			}
			State = CommonDialogState.Finished;
		}

		public void Dispose()
		{
			running.Remove(this);
		}
	}
}
