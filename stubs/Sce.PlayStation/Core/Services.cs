// Stand-in for the PSM host's Sce.PlayStation.Core.Services: this machine's account id, and a billing service that sells from billing-catalog.txt but is never paid (except by a test's own call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Sce.PlayStation.Core.Environment;

namespace Sce.PlayStation.Core.Services
{
	public static class AccountInformation
	{
		/// <summary>
		/// 16 bytes that stay the same on this machine: /etc/machine-id, or a hash of the host name
		/// when it is missing. A new array on each call.
		/// </summary>
		public static byte[] UniqueID
		{
			get
			{
				try
				{
					string id = File.ReadAllText("/etc/machine-id").Trim();
					if (id.Length == 32)
					{
						return Convert.FromHexString(id);
					}
				}
				catch (IOException)
				{
				}
				catch (FormatException)
				{
				}
				catch (UnauthorizedAccessException)
				{
				}
				byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName));
				Array.Resize(ref hash, 16);
				return hash;
			}
		}
	}

	public class InAppPurchaseProduct
	{
		internal InAppPurchaseProduct(string label, string name, string price)
		{
			Label = label;
			Name = name;
			Price = price;
		}

		/// <summary>
		/// The store's id of the product.
		/// </summary>
		public string Label { get; private set; }
		/// <summary>
		/// The name shown to the user.
		/// </summary>
		public string Name { get; private set; }
		public string Price { get; private set; }
		public bool IsTicketValid { get; internal set; }
		public int ConsumableTicketCount { get; internal set; }
	}

	public class InAppPurchaseProductList : IEnumerable<InAppPurchaseProduct>
	{
		readonly List<InAppPurchaseProduct> products = new List<InAppPurchaseProduct>();

		internal InAppPurchaseProductList()
		{
		}

		internal void Add(InAppPurchaseProduct product)
		{
			products.Add(product);
		}

		public int Count { get { return products.Count; } }

		public InAppPurchaseProduct this[int index] { get { return products[index]; } }

		/// <summary>
		/// Index of the product with this label, or -1.
		/// </summary>
		public int IndexOf(string label)
		{
			return products.FindIndex(p => p.Label == label);
		}

		public IEnumerator<InAppPurchaseProduct> GetEnumerator()
		{
			return products.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// The store dialog. Each request runs for one poll of State (Running) and is then Finished with
	/// its Result. Products come from billing-catalog.txt beside the program (`label|name|price` a
	/// line). No purchase is ever paid unless a test sets TestPaid; a paid purchase adds a consumable
	/// ticket that Consume takes away again. Tickets live as long as the process.
	/// </summary>
	public class InAppPurchaseDialog : IDisposable
	{
		/// <summary>
		/// Set only by a test's own code (visible to the test assembly alone): purchases are paid.
		/// </summary>
		internal static bool TestPaid;

		static readonly Dictionary<string, int> tickets = new Dictionary<string, int>();

		CommonDialogState state;
		int runningPolls;

		public InAppPurchaseDialog()
		{
			ProductList = new InAppPurchaseProductList();
		}

		public CommonDialogState State
		{
			get
			{
				if (state == CommonDialogState.Running)
				{
					if (runningPolls > 0)
					{
						runningPolls--;
					}
					else
					{
						state = CommonDialogState.Finished;
					}
				}
				return state;
			}
		}

		public CommonDialogResult Result { get; private set; }

		public InAppPurchaseProductList ProductList { get; private set; }

		/// <summary>
		/// Loads the catalog's products with these labels (all of them for null), in catalog order.
		/// </summary>
		public void GetProductInfo(string[] labels)
		{
			List<InAppPurchaseProduct> catalog = readCatalog();
			if (catalog == null)
			{
				start(CommonDialogResult.Error);
				return;
			}
			InAppPurchaseProductList list = new InAppPurchaseProductList();
			foreach (InAppPurchaseProduct product in catalog)
			{
				if (labels == null || Array.IndexOf(labels, product.Label) >= 0)
				{
					list.Add(product);
				}
			}
			ProductList = list;
			updateTickets();
			start(CommonDialogResult.Ok);
		}

		public void GetTicketInfo()
		{
			updateTickets();
			start(CommonDialogResult.Ok);
		}

		public void Purchase(string label)
		{
			if (!TestPaid)
			{
				start(CommonDialogResult.UserCanceled);
				return;
			}
			lock (tickets)
			{
				int count;
				tickets.TryGetValue(label, out count);
				tickets[label] = count + 1;
			}
			updateTickets();
			start(CommonDialogResult.Ok);
		}

		public void Consume(string label)
		{
			bool consumed = false;
			lock (tickets)
			{
				int count;
				if (tickets.TryGetValue(label, out count) && count > 0)
				{
					tickets[label] = count - 1;
					consumed = true;
				}
			}
			updateTickets();
			start(consumed ? CommonDialogResult.Ok : CommonDialogResult.Error);
		}

		public void Abort()
		{
			if (state == CommonDialogState.Running)
			{
				state = CommonDialogState.Finished;
				Result = CommonDialogResult.Aborted;
			}
		}

		public void Dispose()
		{
		}

		void start(CommonDialogResult result)
		{
			Result = result;
			state = CommonDialogState.Running;
			runningPolls = 1;
		}

		void updateTickets()
		{
			lock (tickets)
			{
				foreach (InAppPurchaseProduct product in ProductList)
				{
					int count;
					tickets.TryGetValue(product.Label, out count);
					product.ConsumableTicketCount = count;
					product.IsTicketValid = count > 0;
				}
			}
		}

		static List<InAppPurchaseProduct> readCatalog()
		{
			string path = Path.Combine(AppContext.BaseDirectory, "billing-catalog.txt");
			if (!File.Exists(path))
			{
				Console.Error.WriteLine("[billing] catalog not found: " + path);
				return null;
			}
			List<InAppPurchaseProduct> catalog = new List<InAppPurchaseProduct>();
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				string[] fields = line.Split('|');
				if (fields.Length != 3)
				{
					Console.Error.WriteLine("[billing] bad catalog line: " + line);
					continue;
				}
				catalog.Add(new InAppPurchaseProduct(fields[0].Trim(), fields[1].Trim(), fields[2].Trim()));
			}
			return catalog;
		}
	}
}
