using System;

namespace LoadMaster.Compute.BaseType
{
	/// <summary>
	/// An object in three-dimension space.
	/// </summary>
	public class Point3D : IComparable
	{
		#region Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public Point3D()
		{
			X = 0;
			Y = 0;
			Z = 0;
		}
		/// <summary>
		/// Initialize an instance of the Point3D class.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public Point3D(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}
		#endregion

		#region Fields
		private float _x;
		/// <summary>
		/// x-coordinate.
		/// </summary>
		public float X
		{
			get { return _x; }
			set { _x = value; }
		}

		private float _y;
		/// <summary>
		/// y-coordinate.
		/// </summary>
		public float Y
		{
			get { return _y; }
            set { _y = value; }

		}

		private float _z;
		/// <summary>
		/// z-coordinate.
		/// </summary>
		public float Z
		{
			get { return _z; }
			set { _z = value; }
		}

		private float _sortKey;

		public float SortKey
		{
			get { return _sortKey; }
			set { _sortKey = value; }
		}
		#endregion

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			Point3D other = (Point3D)obj;
            // Points within 0.0001 on every axis count as equal; GetHashCode returns one value for
            // every point so that points equal here always share a hash code.
            return Math.Abs(this.X - other.X) < 0.0001f &&
                    Math.Abs(this.Y - other.Y) < 0.0001f &&
                    Math.Abs(this.Z - other.Z) < 0.0001f;
        }

		public override int GetHashCode()
		{
			// Equals compares within a tolerance, which is not transitive, so no value derived
			// from the coordinates can keep every pair of equal points together; all points share
			// one hash code.
			return 0;
		}

        /// <summary>
        /// Get the distance between two points.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        internal static float Distance(Point3D point1, Point3D point2)
        {
            return (float)Math.Sqrt(Math.Pow(point1.X - point2.X, 2d) + Math.Pow(point1.Y - point2.Y, 2d) + Math.Pow(point1.Z - point2.Z, 2d));
        }

		/// <summary>
		/// Shallow Clone
		/// </summary>
		public Point3D Clone()
		{
			return (Point3D)this.MemberwiseClone();
		}

		#region IComparable Members

		/// <summary>
		/// Ordering uses only SortKey and ignores the coordinates, so CompareTo can return 0 for
		/// points that Equals treats as different.
		/// </summary>
		public int CompareTo(Point3D other)
		{
			float score = SortKey - other.SortKey;
			if (score > 0.0001f)
			{
				return 1;
			}
			if (score < -0.0001f)
			{
				return -1;
			}
			return 0;
		}

		int IComparable.CompareTo(object other)
		{
			return CompareTo((Point3D)other);
		}

		#endregion
	}
}
