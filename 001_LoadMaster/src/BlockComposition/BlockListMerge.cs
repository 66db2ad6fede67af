/*
 * Builds a packing list from two block lists. Blocks of the second list come first, followed by
 * the blocks of the first list that are not in the second. Those leftovers come from a clone of
 * the first list, from which each block of the second list is removed.
 */
using LoadMaster.Compute.BaseType;


namespace BlockComposition
{
	internal class BlockListMerge : Packing.Blocks.BlockListPackage
	{
		readonly LoadMaster.Compute.BaseType.BlockList secondBlocks;
		readonly LoadMaster.Compute.BaseType.BlockList clonedBlocks;

		public BlockListMerge(LoadMaster.Compute.BaseType.BlockList first, LoadMaster.Compute.BaseType.BlockList second) : base(first)
		{
			secondBlocks = second;
			clonedBlocks = first.Clone();
			foreach (LoadMaster.Compute.BaseType.Block p in SecondBlocks())
			{
				ClonedBlocks().Remove(p);
			}
			// For example, with first = A, B, C and second = B, and if Remove matches B,
			// PackBlocks ends up as B, A, C.
			PackBlocks = new LoadMaster.Compute.BaseType.BlockList();
			if (SecondBlocks() != null && SecondBlocks().Count > 0)
			{
				PackBlocks.AddRange(SecondBlocks());
			}

			if (ClonedBlocks() != null && ClonedBlocks().Count > 0)
			{
				PackBlocks.AddRange(ClonedBlocks());
			}
		}

		public LoadMaster.Compute.BaseType.BlockList SecondBlocks()
		{
			return secondBlocks;
		}

		public LoadMaster.Compute.BaseType.BlockList ClonedBlocks()
		{
			return clonedBlocks;
		}

		/// <summary>
		/// Two merges are equal when their ID values are equal. GetHashCode hashes the same ID, so
		/// the two stay consistent in hashed collections.
		/// </summary>
		public override bool Equals(object obj)
		{
			var block = obj as BlockListMerge;
			if(block == null)
			{
				return false;
			}

			return ID.Equals(block.ID);
		}

		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}
	}
}
