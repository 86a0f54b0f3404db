/*
 * When a network is added, gives it a name that is unique within its safety application. Outside
 * serialization it also renumbers the application's networks. The rule fires at local commit.
 * SetUniqueName runs first; FixNetworkOrder runs only when a transaction with a context is open
 * and not serializing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	[RuleOn(typeof(Network), FireTime = TimeToFire.LocalCommit)]
	public sealed class NetworkAddRule : AddRule
	{
		public override void ElementAdded(ElementAddedEventArgs e)
		{
			base.ElementAdded(e);

			// Fix unique NetworkName.
			Network network = e.ModelElement as Network;
			SetUniqueName(network);

			if (network.Store.TransactionManager.InTransaction && network.Store.TransactionManager.CurrentTransaction.Context != null && !network.Store.TransactionManager.CurrentTransaction.IsSerializing)
			{
				// No serialization, fix network order if required
				FixNetworkOrder(network);
			}
		}

		/// <summary>
		/// Sorts the application's networks by NetworkOrderId and reassigns 1, 2, 3 and so on in a
		/// nested transaction. Example: ids 5, 2, 2 sort to 2, 2, 5 and become 1, 2, 3, which is
		/// two changes. Networks with equal ids keep their list order, because OrderBy is stable.
		/// </summary>
		internal void FixNetworkOrder(Network network)
		{
			if (network == null) { return; }
			if (network.SafetyApplication == null) { return; }

			// Sort list by id
			IList<Network> tmplist = new List<Network>();
			foreach (var item in network.SafetyApplication.Networks)
				tmplist.Add(item);
			tmplist = tmplist.OrderBy(fb => fb.NetworkOrderId).ToList();

			using (Transaction t = network.Store.TransactionManager.BeginTransaction("Auto fix \"Network Order\""))
			{
				short seqId = 0;
				short numChangeCount = 0;
				foreach (Network item in tmplist)
				{
					seqId++;
					if (item.NetworkOrderId != seqId)
					{
						numChangeCount++;
						item.NetworkOrderId = seqId;
					}
				}

				// If no id moved, rolling back leaves the outer transaction without an empty
				// nested one.
				if (numChangeCount > 0)
					t.Commit();
				else
					t.Rollback();
			}
		}

		public void SetUniqueName(Network network)
		{
			if (network == null) { return; }
			if (network.SafetyApplication == null) { return; }
			if (network.Store.InUndoRedoOrRollback || network.Store.InSerializationTransaction) { return; }

			List<string> existingNetworkNames = new List<string>();
			foreach (var item in network.SafetyApplication.Networks)
			{
				if (item == network) { continue; }
				if (!existingNetworkNames.Contains(item.NetworkName))
					existingNetworkNames.Add(item.NetworkName);
			}

			string baseName = network.NetworkName;
			if (string.IsNullOrWhiteSpace(baseName))
			{
				// An empty name falls back to the domain class name plus 1, then to Name, then to
				// the literal "Network".
				baseName = network.GetDomainClass().Name;
				if (!string.IsNullOrWhiteSpace(baseName))
					baseName = baseName + "1";
			}
			if (string.IsNullOrWhiteSpace(baseName))
			{
				baseName = network.Name;
			}
			if (string.IsNullOrWhiteSpace(baseName))
			{
				baseName = "Network";
			}
			// cut off number at the end
			string number = System.Text.RegularExpressions.Regex.Match(baseName, @"\d+$").Value;
			if (!string.IsNullOrWhiteSpace(number))
				baseName = baseName.Substring(0, baseName.Length - number.Length);
			
			int initialId = 1;
			string actualNetworkName = baseName;
			if (!string.IsNullOrWhiteSpace(number))
				actualNetworkName = string.Format("{0}{1}", baseName, number);

			// Example: Network1 and Network2 are taken and the new name is Network1. The base is
			// Network and the number is 1, so the loop tries Network1, Network2 and settles on
			// Network3.
			while (existingNetworkNames.Contains(actualNetworkName))
			{
				actualNetworkName = string.Format("{0}{1}", baseName, initialId++);
			}
			network.NetworkName = actualNetworkName;
		}
	}
}
