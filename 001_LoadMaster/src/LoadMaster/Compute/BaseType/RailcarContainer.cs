/*
 * Describes a railcar-type container whose usable interior is its inner size reduced by per-axis
 * safety margins, and which records door width and height. The full constructor seeds the base
 * class's available volume with that usable box, and comparison defers to the base Container
 * ordering.
 */
using System;

namespace LoadMaster.Compute.BaseType
{
    public  class RailcarContainer : Container, IComparable
    {
        /// <summary>
        /// Only the full constructor sets the door sizes, so the parameterless constructor leaves
        /// them at 0.
        /// </summary>
        private readonly float _doorWidth;
        private readonly float _doorHeight;

        /// <summary>
        /// 不带初始化的构造函数
        /// </summary>
        public RailcarContainer() { }

        /// <param name="maxLoad">允许承载物品的最大重量(如特种箱)，单位：kg</param>
        public RailcarContainer(Guid id, string containerTypeName, Guid containerTypeID, float cost, float containerLength,
            float containerWidth, float containerHeight, float containerWeight, float maxLoad,
            float containerInnerLength, float containerInnerWidth, float contaienrInnerHeight,
            float lengthSave, float widthSave, float heightSave,
            float doorWidth, float doorHeight)
            : base(id, containerTypeName,containerTypeID, cost, containerLength, containerWidth, containerHeight, containerWeight, maxLoad)
        {
            // Usable size is inner size minus margin, e.g. inner length 12000 with lengthSave 100
            // leaves 11900.
            _lengthForUse = containerInnerLength - lengthSave;  
            _widthForUse = containerInnerWidth - widthSave;
            _heightForUse = contaienrInnerHeight - heightSave;
            _doorWidth = doorWidth;
            _doorHeight = doorHeight;

            // The initial free space starts at the origin, is sized by usable width, height and
            // length in that argument order, and is typed as floor level.
            _avalilableVolume = new Volume(0, 0, 0, this._widthForUse, this._heightForUse, this._lengthForUse, VolumeType.FloorLevel);
        }


        public float DoorWidth
        {
            get { return _doorWidth; }
        }

        public float DoorHeight
        {
            get { return _doorHeight; }
        }

        /// <summary>
        /// 对IComparable接口成员CompareTo的显示实现，为了支持泛型接口IComparable{T}
        /// 仅用于将object对象强制类型转换为T即可。
        /// </summary>
        int IComparable.CompareTo(object other)
        {
            // Casts to Container, so a railcar compares with any other container.
            return this.CompareTo((Container)other);
        }

        /// <summary>
        /// 拷贝一个新的RailcarContainer对象
        /// </summary>
        public RailcarContainer Clone()
        {
            // Shallow copy: reference fields such as the available volume object are shared with
            // the original.
            return (RailcarContainer)this.MemberwiseClone();
        }
    }
}
