/*
 * Stacks layer entries vertically inside a container, each entry repeating one StackLayer a number
 * of times. Totals multiply each layer's per-layer figure by the entry's count. BuildBlocks turns
 * the stack into positioned blocks, placing entries bottom to top in list order, so any sorting or
 * grouping must happen before it. GroupByPackage reorders the list so entries of one package sit
 * next to each other. The sort methods work by writing a key into each entry and then calling
 * List.Sort, which uses StackEntry's comparison.
 */
using System;
using System.Collections.Generic;
using CargoModels;
using CargoRules;
using LoadMaster.Compute.BaseType;
namespace CargoCollections
{
	internal class StackEntryList : List<StackEntry>
	{
		public float TotalVolume
		{
			get
			{
				float total = 0f;
				foreach (StackEntry entry in this)
				{
					total += entry.Type.GetVolume() * entry.GetCount();
				}
				return total;
			}
		}

		public int GetTotalCount()
		{
			int total = 0;
			foreach (StackEntry entry in this)
			{
				total += entry.GetCount();
			}
			return total;
		}

		public float GetTotalHeight()
		{
			float total = 0f;
			foreach (StackEntry entry in this)
			{
				total += entry.Type.GetHeight() * entry.GetCount();
			}
			return total;
		}

		public int TotalGoodsNumber
		{
			get
			{
				int total = 0;
				foreach (StackEntry entry in this)
				{
					total += entry.Type.GetGoodsNumber() * entry.GetCount();
				}
				return total;
			}
		}

		/// <summary>
		/// Clones every block of each entry's layer, gives it the entry's count along Z, and shifts
		/// it by the space origin plus the height stacked so far. For example, with the origin at z
		/// 10, an entry of height 2 and count 3 lands at 10 and the next entry at 16. Each entry's
		/// blocks share a depth index equal to the entry's position in the list, and the list
		/// receives the entry count as its support level.
		/// </summary>
		public BlockList BuildBlocks(Volume space)
		{
			BlockList blockList = new BlockList();
			float posX = space.Pos1;
			float posY = space.Pos2;
			float posZ = space.Pos3;
			Block block = null;
			int depthIndex = 0;
			foreach (StackEntry entry in this)
			{
				foreach (Block source in entry.Type.GetBlocks())
				{
					block = source.Clone();
					block.SetZCount(entry.GetCount());
					block.OffsetPos(posX, posY, posZ);
					block.SetDepthIndex(depthIndex);
					blockList.Add(block);
				}
				posZ += entry.Type.GetHeight() * entry.GetCount();
				depthIndex++;
			}
			blockList.SetSupportLevel(this.Count);
			return blockList;
		}

		public StackEntry FindById(int id)
		{
			foreach (StackEntry entry in this)
			{
				if (entry.Type.ID == id)
				{
					return entry;
				}
			}
			return null;
		}

		/// <summary>
		/// Same running height as BuildBlocks but measured from zero, storing each entry's base
		/// height on the entry itself.
		/// </summary>
		internal void AssignLayerPositions()
		{
			float posZ = 0f;
			foreach (StackEntry entry in this)
			{
				entry.SetPosZ(posZ);
				posZ += entry.Type.GetHeight() * entry.GetCount();
			}
		}

		internal void SortByIdHash()
		{
			foreach (StackEntry entry in this)
			{
				// The hash of the package ID is converted to float, so different IDs can produce
				// keys within the comparison tolerance and compare equal.
				entry.SetSortKey((float)entry.Type.GetPackage().ID.GetHashCode());
			}
			base.Sort();
		}

		internal void SortByNegativeArea()
		{
			foreach (StackEntry entry in this)
			{
				// The key is negated so that ascending sort puts the largest area first.
				entry.SetSortKey(-entry.Type.GetArea());
			}
			base.Sort();
		}

		/// <summary>
		/// Lists of 0 or 1 entries stay as they are, and a list of 2 is only sorted by area. Longer
		/// lists are sorted by area, then each later entry sharing the current package ID is moved
		/// directly after it, keeping the area order within each group. For example, packages
		/// A,B,A,C become A,A,B,C.
		/// </summary>
		internal void GroupByPackage()
		{
			if (this.Count <= 1)
			{
				return;
			}
			this.SortByNegativeArea();
			if (this.Count == 2)
			{
				return;
			}
			for (int i = 0; i <= this.Count - 1; i++)
			{
				StackEntry current = base[i];
				List<StackEntry> samePackage = new List<StackEntry>();
				for (int j = i + 1; j < this.Count; j++)
				{
					if (base[j].Type.GetPackage().ID.Equals(current.Type.GetPackage().ID))
					{
						samePackage.Add(base[j]);
					}
				}
				if (samePackage.Count > 0)
				{
					samePackage.ForEach(new Action<StackEntry>(this.RemoveEntry));
					this.InsertRange(i + 1, samePackage);
					// Skips the entries just moved so that they are not grouped again.
					i += samePackage.Count;
				}
			}
		}

		private void RemoveEntry(StackEntry entry)
		{
			// StackEntry does not override Equals, so Remove finds the entry by reference.
			this.Remove(entry);
		}
	}
}
