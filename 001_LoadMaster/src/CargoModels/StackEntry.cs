/*
 * Records how many times one StackLayer is repeated in a stack, together with a position and a
 * sort key. The key is the only thing the comparison looks at, so List.Sort orders entries by
 * whatever the caller last wrote into it.
 */
using System;
using CargoRules;
namespace CargoModels
{
	internal class StackEntry : IComparable
	{
		private readonly StackLayer type;

		private int count;

		private float posX;

		private float posY;

		private float posZ;

		private float sortKey;

		public StackEntry(StackLayer layer)
		{
			this.type = layer;
		}

		public StackLayer Type
		{
			get
			{
				return this.type;
			}
		}

		public int GetCount()
		{
			return this.count;
		}

		public void SetCount(int value)
		{
			this.count = value;
		}

		public float GetPosX()
		{
			return this.posX;
		}

		public void SetPosX(float value)
		{
			this.posX = value;
		}

		public float GetPosY()
		{
			return this.posY;
		}

		public void SetPosY(float value)
		{
			this.posY = value;
		}

		public float GetPosZ()
		{
			return this.posZ;
		}

		public void SetPosZ(float value)
		{
			this.posZ = value;
		}

		public float GetSortKey()
		{
			return this.sortKey;
		}

		public void SetSortKey(float value)
		{
			this.sortKey = value;
		}

		int IComparable.CompareTo(object other)
		{
			return this.CompareBySortKey((StackEntry)other);
		}

		public void SetPosition(float x, float y, float z)
		{
			this.SetPosX(x);
			this.SetPosY(y);
			this.SetPosZ(z);
		}

		/// <summary>
		/// Differences within 0.0001 count as equal, so keys 1.00005 and 1.0 tie. List.Sort is
		/// unstable, which means tied entries may end up in any order.
		/// </summary>
		public int CompareBySortKey(StackEntry other)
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

		/// <summary>
		/// A shallow copy: it keeps the same StackLayer object but has its own count, position and
		/// key.
		/// </summary>
		public StackEntry Duplicate()
		{
			return (StackEntry)base.MemberwiseClone();
		}
	}
}
