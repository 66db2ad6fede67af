/*
 * Describes one horizontal layer made of blocks that share a height. The layer also holds the
 * totals the packing logic needs: weight, footprint area, volume, goods count, and whether every
 * cuboid type in it can carry load. CanStackOn decides whether one layer may rest on another. It
 * first compares load-bearing levels and package rules, then checks that every single cuboid of
 * the upper layer is held up by enough of the lower layer's footprint. LimitMaxLayer and the
 * per-layer setters let callers adjust a layer after it has been built.
 */
using System;
using LoadMaster.Compute.BaseType;
using CargoModels;
using CargoCollections;
using TypeCollections;
namespace CargoRules
{
	internal class StackLayer : IComparable
	{
		private readonly int id;

		private readonly Package package;

		private int maxLayer;

		private readonly BlockList blocks;

		private float offset;

		private float margin;

		private float height;

		private readonly int goodsNumber;

		private readonly bool allSupportable;

		private float volume;

		private readonly float area;

		private readonly float weight;

		private float sortKey;

		private int sequence;

		/// <summary>
		/// Each layer takes the next value of the shared NextId counter, even when it is empty. An
		/// empty list returns early, which leaves blocks and package null and every total at zero.
		/// </summary>
		public StackLayer(BlockList blockList)
		{
			this.id = StackLayer.NextId++;
			if (blockList.Count == 0)
			{
				return;
			}
			this.blocks = blockList;
			this.allSupportable = true;
			foreach (Block block in this.GetBlocks())
			{
				if (!block.CuboidType.CanSupport)
				{
					this.allSupportable = false;
					break;
				}
			}
			if (blockList.Count > 0)
			{
				// The first block sets the layer's height and package, so every block in the list
				// is expected to share both.
				this.SetHeight(blockList[0].CuboidType.Dim3);
				this.package = blockList[0].CuboidType.PackageType;
			}
			else
			{
				this.SetHeight(0f);
			}
			this.area = 0f;
			this.SetVolume(0f);
			this.goodsNumber = 0;
			this.weight = 0f;
			foreach (Block block in blockList)
			{
				this.weight = this.Weight + block.CuboidType.PackageType.Weight * block.CuboidNum;
				// Area is the footprint of each block's X by Y grid. For example, a block with
				// Dim1 2, XCount 4, Dim2 3 and YCount 1 adds 24.
				this.area = this.GetArea() + block.CuboidType.Dim1 * block.GetXCount() * block.CuboidType.Dim2 * block.GetYCount();
				this.SetVolume(this.GetVolume() + block.CuboidType.PackageType.Volume * block.CuboidNum);
				this.goodsNumber = this.GetGoodsNumber() + block.CuboidNum;
			}
		}

		public int ID
		{
			get
			{
				return this.id;
			}
		}

		public Package GetPackage()
		{
			return this.package;
		}

		public int GetMaxLayer()
		{
			return this.maxLayer;
		}

		public void SetMaxLayer(int value)
		{
			this.maxLayer = value;
		}

		public BlockList GetBlocks()
		{
			return this.blocks;
		}

		public float GetOffset()
		{
			return this.offset;
		}

		public void SetOffset(float value)
		{
			this.offset = value;
		}

		public float GetMargin()
		{
			return this.margin;
		}

		public void SetMargin(float value)
		{
			this.margin = value;
		}

		public float GetHeight()
		{
			return this.height;
		}

		public void SetHeight(float value)
		{
			this.height = value;
		}

		public int GetGoodsNumber()
		{
			return this.goodsNumber;
		}

		public bool IsAllSupportable()
		{
			return this.allSupportable;
		}

		public float GetVolume()
		{
			return this.volume;
		}

		public void SetVolume(float value)
		{
			this.volume = value;
		}

		public float GetArea()
		{
			return this.area;
		}

		public float Weight
		{
			get
			{
				return this.weight;
			}
		}

		public float GetSortKey()
		{
			return this.sortKey;
		}

		public void SetSortKey(float value)
		{
			this.sortKey = value;
		}

		public int GetSequence()
		{
			return this.sequence;
		}

		public void SetSequence(int value)
		{
			this.sequence = value;
		}

		int IComparable.CompareTo(object other)
		{
			return this.CompareBySortKey((StackLayer)other);
		}

		public int CompareBySortKey(StackLayer other)
		{
			float difference = this.GetSortKey() - other.GetSortKey();
			if (difference > 0.0001f)
			{
				return 1;
			}
			if (difference < -0.0001f)
			{
				return -1;
			}
			return 0;
		}

		internal StackLayer Duplicate()
		{
			return (StackLayer)base.MemberwiseClone();
		}

		/// <summary>
		/// Returns true only when first holds strictly more goods than second. A null first gives
		/// false, a null second gives true, and a tie gives false.
		/// </summary>
		internal static bool HasMoreGoods(StackLayer first, StackLayer second)
		{
			if (first == null)
			{
				return false;
			}
			if (second == null)
			{
				return true;
			}
			if (first.GetGoodsNumber() > second.GetGoodsNumber())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Takes the smallest of each block's own MaxLayer and the limit the space allows for that
		/// cuboid type. It reads element 0, so the layer must have at least one block.
		/// </summary>
		internal void LimitMaxLayer(Volume space)
		{
			int limit = this.GetBlocks()[0].CuboidType.MaxLayer;
			foreach (Block block in this.GetBlocks())
			{
				limit = Math.Min(limit, block.CuboidType.MaxLayer);
				limit = Math.Min(limit, space.GetLayerLimit(block.CuboidType));
			}
			this.SetMaxLayer(limit);
		}

		/// <summary>
		/// Rejects the placement if the weakest load-bearing level below is lower than the highest
		/// one needed above. If the lower layer has a cuboid that cannot support, or the upper
		/// layer has a bottom-only package, both layers must share a package. After these checks,
		/// every unit cuboid above must meet its type's minimum support rate.
		/// </summary>
		internal static bool CanStackOn(StackLayer lower, StackLayer upper)
		{
			if (lower.GetBlocks().GetMinLoadBearingLevel() < upper.GetBlocks().GetMaxLoadBearingLevel())
			{
				return false;
			}
			if (!lower.IsAllSupportable() && !lower.GetPackage().Equals(upper.GetPackage()))
			{
				return false;
			}
			if (upper.GetBlocks().HasBottomOnlyPackage() && !lower.GetPackage().Equals(upper.GetPackage()))
			{
				return false;
			}
			bool result = true;
			BlockList unitBlocks = StackLayer.SplitIntoUnitBlocks(upper.GetBlocks());
			for (int i = unitBlocks.Count - 1; i >= 0; i--)
			{
				if (!StackLayer.IsSupported(unitBlocks[i], lower.GetBlocks(), unitBlocks[i].CuboidType.MinSupportRate))
				{
					result = false;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Breaks each block into 1x1x1 blocks across its X and Y grid with Z fixed at 0, because
		/// only the footprint matters for support. For example, a block at x 5 with Dim1 2 and
		/// XCount 3 gives units at x 5, 7 and 9.
		/// </summary>
		private static BlockList SplitIntoUnitBlocks(BlockList source)
		{
			float posX = 0f;
			float posY = 0f;
			float posZ = 0f;
			BlockList blockList = new BlockList();
			Block unit = null;
			foreach (Block block in source)
			{
				for (int i = 0; i < block.GetXCount(); i++)
				{
					for (int j = 0; j < block.GetYCount(); j++)
					{
						posX = block.Pos1 + i * block.CuboidType.Dim1;
						posY = block.Pos2 + j * block.CuboidType.Dim2;
						unit = new Block(block.CuboidType, posX, posY, posZ, 1, 1, 1);
						blockList.Add(unit);
					}
				}
			}
			return blockList;
		}

		/// <summary>
		/// Adds up the rectangles where the block overlaps each support block's full footprint,
		/// then compares the sum with the block's own footprint times the rate. For example, a 2 by
		/// 3 unit at rate 0.8 needs 4.8, so overlaps of 3 and 2 are enough. Overlapping support
		/// blocks would each be counted in full.
		/// </summary>
		private static bool IsSupported(Block block, BlockList supports, float minSupportRate)
		{
			float overlapY = 0f;
			float overlapX = 0f;
			float supportedArea = 0f;
			float requiredArea = block.CuboidType.Dim1 * block.CuboidType.Dim2 * minSupportRate;
			bool result = false;
			foreach (Block support in supports)
			{
				if (StackLayer.Overlaps(block, support))
				{
					overlapX = Math.Min(block.Pos1 + block.GetXCount() * block.CuboidType.Dim1, support.Pos1 + support.GetXCount() * support.CuboidType.Dim1) - Math.Max(block.Pos1, support.Pos1);
					overlapY = Math.Min(block.Pos2 + block.GetYCount() * block.CuboidType.Dim2, support.Pos2 + support.GetYCount() * support.CuboidType.Dim2) - Math.Max(block.Pos2, support.Pos2);
					supportedArea += overlapX * overlapY;
				}
			}
			if (supportedArea > requiredArea - 1E-05f)
			{
				result = true;
			}
			return result;
		}

		private static bool Overlaps(Block first, Block second)
		{
			bool result = true;
			// Edges that only touch, within 0.0001, do not count as an overlap.
			if (first.Pos1 + 0.0001f > second.Dim1End || second.Pos1 + 0.0001f > first.Dim1End || first.Pos2 + 0.0001f > second.Dim2End || second.Pos2 + 0.0001f > first.Dim2End)
			{
				result = false;
			}
			return result;
		}

		public static int NextId;
	}
}
