/*
 * Holds one block of goods in a packed unit as a CSLA editable child, read from and written
 * through the load-block data provider as a LoadBlockDto keyed by its unit's id. Only the goods'
 * own sizes, the counts, gaps and position are stored, and every size the block shows is derived
 * from them. OrientedSizes turns width, height and length by LocType, each axis size is count
 * times (oriented size plus gap), and each end adds the position. The text properties format those
 * numbers through SmartUnit for display, and Clone or GetCopy duplicate a block under another id.
 */
using System;
using System.ComponentModel;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// A block of one kind of goods (or of nested units) in a packed unit: XNum by YNum by ZNum
    /// items of the goods' size (metres) at a position, standing as LocType says.
    /// </summary>
    [Serializable]
    public class LoadBlock : BusinessBase<LoadBlock>
    {
        /// <summary>
        /// The setter is private: Child_Create makes a new id and Child_Fetch reads the stored one.
        /// GetCopy never touches it, so a copy keeps its own.
        /// </summary>
        public static readonly PropertyInfo<Guid> IDProperty = RegisterProperty<Guid>(c => c.ID);
        public Guid ID
        {
            get { return GetProperty(IDProperty); }
            private set { LoadProperty(IDProperty, value); }
        }

        public static readonly PropertyInfo<int> BlockNoProperty = RegisterProperty<int>(c => c.BlockNo);
        public int BlockNo
        {
            get { return GetProperty(BlockNoProperty); }
            set { SetProperty(BlockNoProperty, value); }
        }

        /// <summary>
        /// Orientation code read by OrientedSizes: 1 to 5 each turn the item a different way, while
        /// 0 and any other number keep width, height and length on X, Y and Z.
        /// </summary>
        public static readonly PropertyInfo<int> LocTypeProperty = RegisterProperty<int>(c => c.LocType);
        public int LocType
        {
            get { return GetProperty(LocTypeProperty); }
            set { SetProperty(LocTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> GShapeProperty = RegisterProperty<int>(c => c.GShape);
        public int GShape
        {
            get { return GetProperty(GShapeProperty); }
            set { SetProperty(GShapeProperty, value); }
        }

        public static readonly PropertyInfo<int> GColorProperty = RegisterProperty<int>(c => c.GColor);
        public int GColor
        {
            get { return GetProperty(GColorProperty); }
            set { SetProperty(GColorProperty, value); }
        }

        public static readonly PropertyInfo<float> XPosProperty = RegisterProperty<float>(c => c.XPos);
        public float XPos
        {
            get { return GetProperty(XPosProperty); }
            set { SetProperty(XPosProperty, value); }
        }

        public static readonly PropertyInfo<float> YPosProperty = RegisterProperty<float>(c => c.YPos);
        public float YPos
        {
            get { return GetProperty(YPosProperty); }
            set { SetProperty(YPosProperty, value); }
        }

        public static readonly PropertyInfo<float> ZPosProperty = RegisterProperty<float>(c => c.ZPos);
        public float ZPos
        {
            get { return GetProperty(ZPosProperty); }
            set { SetProperty(ZPosProperty, value); }
        }

        public static readonly PropertyInfo<int> XNumProperty = RegisterProperty<int>(c => c.XNum);
        public int XNum
        {
            get { return GetProperty(XNumProperty); }
            set { SetProperty(XNumProperty, value); }
        }

        public static readonly PropertyInfo<int> YNumProperty = RegisterProperty<int>(c => c.YNum);
        public int YNum
        {
            get { return GetProperty(YNumProperty); }
            set { SetProperty(YNumProperty, value); }
        }

        public static readonly PropertyInfo<int> ZNumProperty = RegisterProperty<int>(c => c.ZNum);
        public int ZNum
        {
            get { return GetProperty(ZNumProperty); }
            set { SetProperty(ZNumProperty, value); }
        }

        /// <summary>
        /// Gap after each item along X. XSize adds it once per item, including after the last one.
        /// </summary>
        public static readonly PropertyInfo<float> XIntersticeProperty = RegisterProperty<float>(c => c.XInterstice);
        public float XInterstice
        {
            get { return GetProperty(XIntersticeProperty); }
            set { SetProperty(XIntersticeProperty, value); }
        }

        public static readonly PropertyInfo<float> YIntersticeProperty = RegisterProperty<float>(c => c.YInterstice);
        public float YInterstice
        {
            get { return GetProperty(YIntersticeProperty); }
            set { SetProperty(YIntersticeProperty, value); }
        }

        public static readonly PropertyInfo<float> ZIntersticeProperty = RegisterProperty<float>(c => c.ZInterstice);
        public float ZInterstice
        {
            get { return GetProperty(ZIntersticeProperty); }
            set { SetProperty(ZIntersticeProperty, value); }
        }

        public static readonly PropertyInfo<float> GLengthProperty = RegisterProperty<float>(c => c.GLength);
        public float GLength
        {
            get { return GetProperty(GLengthProperty); }
            set { SetProperty(GLengthProperty, value); }
        }

        public static readonly PropertyInfo<float> GWidthProperty = RegisterProperty<float>(c => c.GWidth);
        public float GWidth
        {
            get { return GetProperty(GWidthProperty); }
            set { SetProperty(GWidthProperty, value); }
        }

        public static readonly PropertyInfo<float> GHeightProperty = RegisterProperty<float>(c => c.GHeight);
        public float GHeight
        {
            get { return GetProperty(GHeightProperty); }
            set { SetProperty(GHeightProperty, value); }
        }

        public static readonly PropertyInfo<float> GWeightProperty = RegisterProperty<float>(c => c.GWeight);
        public float GWeight
        {
            get { return GetProperty(GWeightProperty); }
            set { SetProperty(GWeightProperty, value); }
        }

        public static readonly PropertyInfo<string> GoodsNameProperty = RegisterProperty<string>(c => c.GoodsName);
        public string GoodsName
        {
            get { return GetProperty(GoodsNameProperty); }
            set { SetProperty(GoodsNameProperty, value); }
        }

        public static readonly PropertyInfo<string> GoodsDescriptionProperty = RegisterProperty<string>(c => c.GoodsDescription);
        public string GoodsDescription
        {
            get { return GetProperty(GoodsDescriptionProperty); }
            set { SetProperty(GoodsDescriptionProperty, value); }
        }

        public static readonly PropertyInfo<Guid> PackingGoodsIDProperty = RegisterProperty<Guid>(c => c.PackingGoodsID);
        public Guid PackingGoodsID
        {
            get { return GetProperty(PackingGoodsIDProperty); }
            set { SetProperty(PackingGoodsIDProperty, value); }
        }

        /// <summary>
        /// Guid.Empty means no nested unit: ToDtoData writes it as null, and Child_Fetch reads a
        /// null back as Guid.Empty.
        /// </summary>
        public static readonly PropertyInfo<Guid> NestUnitRefProperty = RegisterProperty<Guid>(c => c.NestUnitRef);
        public Guid NestUnitRef
        {
            get { return GetProperty(NestUnitRefProperty); }
            set { SetProperty(NestUnitRefProperty, value); }
        }

        /// <summary>
        /// The third argument of RegisterProperty is the default, so a block that is never set is
        /// simple.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSimpleProperty = RegisterProperty<bool>(c => c.IsSimple, null, true);
        public bool IsSimple
        {
            get { return GetProperty(IsSimpleProperty); }
            set { SetProperty(IsSimpleProperty, value); }
        }

        /// <summary>
        /// Row version from the store, set only by Child_Fetch and after each write, and sent back
        /// in the DTO on insert and update.
        /// </summary>
        public static readonly PropertyInfo<byte[]> TimeStampProperty = RegisterProperty<byte[]>(c => c.TimeStamp);
        public byte[] TimeStamp
        {
            get { return GetProperty(TimeStampProperty); }
            private set { LoadProperty(TimeStampProperty, value); }
        }

        /// <summary>
        /// The image of the loading step that ends with this block, for reports.
        /// </summary>
        [Browsable(false)]
        public string StepImage { get; set; }

        /// <summary>
        /// The interim unit (a pallet or box) this block is made of, when it is one.
        /// </summary>
        [Browsable(false)]
        public PackedUnit NestPackedUnit
        {
            get { return _nestPackedUnit; }
            internal set { _nestPackedUnit = value; }
        }

        /// <summary>
        /// Being NonSerialized, the nested unit does not travel when the block is serialized, so
        /// after a data portal trip NestPackedUnit is null until set again. ToDtoData stores only
        /// its id, through NestUnitRef.
        /// </summary>
        [NonSerialized]
        private PackedUnit _nestPackedUnit;

        /// <summary>
        /// For example, 2 by 3 by 4 gives 24 items, and any count of 0 gives 0.
        /// </summary>
        public int GoodsNumber
        {
            get { return XNum * YNum * ZNum; }
        }

        /// <summary>
        /// GWeight is per item, so 24 items of 12.5 kg give 300 kg.
        /// </summary>
        public float Weight
        {
            get { return GWeight * GoodsNumber; }
        }

        /// <summary>
        /// Size of one item along X as it stands, without the gap; the goods' width, height and
        /// length are swapped as the orientation (LocType 0 to 5) says.
        /// </summary>
        public float PackedUnitX
        {
            get { return OrientedSizes()[0]; }
        }

        public float PackedUnitY
        {
            get { return OrientedSizes()[1]; }
        }

        public float PackedUnitZ
        {
            get { return OrientedSizes()[2]; }
        }

        /// <summary>
        /// For example, 2 items 0.4 m across in their standing direction, with a gap of 0.01, take
        /// 2 × (0.4 + 0.01) = 0.82 m. PackedUnitX calls OrientedSizes afresh, so each read builds a
        /// new array.
        /// </summary>
        public float XSize
        {
            get { return XNum * (PackedUnitX + XInterstice); }
        }

        public float YSize
        {
            get { return YNum * (PackedUnitY + YInterstice); }
        }

        public float ZSize
        {
            get { return ZNum * (PackedUnitZ + ZInterstice); }
        }

        /// <summary>
        /// With XPos 1.0 and XSize 0.82, the block ends at 1.82 along X; the Y and Z ends work the
        /// same way.
        /// </summary>
        public float XEnd
        {
            get { return XPos + XSize; }
        }

        public float YEnd
        {
            get { return YPos + YSize; }
        }

        public float ZEnd
        {
            get { return ZPos + ZSize; }
        }

        /// <summary>
        /// The orientation number as text, such as "1", not a name for it.
        /// </summary>
        public string LocMode
        {
            get { return LocType.ToString(); }
        }

        /// <summary>
        /// Gives the size of one item as it stands, without gaps, with each value passed through
        /// Size.
        /// </summary>
        public string PackSize
        {
            get { return string.Format("{0} x {1} x {2}", Size(PackedUnitX), Size(PackedUnitY), Size(PackedUnitZ)); }
        }

        /// <summary>
        /// Gives the counts per axis, for example "2 x 3 x 4".
        /// </summary>
        public string PileMode
        {
            get { return string.Format("{0} x {1} x {2}", XNum, YNum, ZNum); }
        }

        public string Position
        {
            get { return string.Format("({0}, {1}, {2})", Size(XPos), Size(YPos), Size(ZPos)); }
        }

        /// <summary>
        /// Gives the whole block's extent, gaps included, as against PackSize, which gives a single
        /// item.
        /// </summary>
        public string VolumeOccupied
        {
            get { return string.Format("{0} x {1} x {2}", Size(XSize), Size(YSize), Size(ZSize)); }
        }

        /// <summary>
        /// Runs one number through SmartUnit's GetSizeWithFitAccuacy for the display strings above.
        /// </summary>
        private static float Size(float value)
        {
            return SmartUnit.Instance.GetSizeWithFitAccuacy(value);
        }

        /// <summary>
        /// For example, width 0.4, height 0.3 and length 0.6 give X 0.6, Y 0.3, Z 0.4 with LocType
        /// 1, and X 0.4, Y 0.3, Z 0.6 with LocType 0.
        /// </summary>
        private float[] OrientedSizes()
        {
            float width = GWidth, height = GHeight, length = GLength;
            switch (LocType)
            {
                case 1:
                    return new[] { length, height, width };
                case 2:
                    return new[] { height, width, length };
                case 3:
                    return new[] { length, width, height };
                case 4:
                    return new[] { width, length, height };
                case 5:
                    return new[] { height, length, width };
                default:
                    return new[] { width, height, length };
            }
        }

        public static LoadBlock CreateLoadBlock()
        {
            return DataPortal.CreateChild<LoadBlock>();
        }

        /// <summary>
        /// A new block with this block's values.
        /// </summary>
        public LoadBlock Clone()
        {
            // CreateLoadBlock runs Child_Create, so the copy gets a new ID before GetCopy fills in
            // everything else.
            LoadBlock copy = CreateLoadBlock();
            copy.GetCopy(this);
            return copy;
        }

        /// <summary>
        /// Takes every value of the other block but its id.
        /// </summary>
        public void GetCopy(LoadBlock other)
        {
            // Values are copied without per-property authorization or rule runs, and no rule check
            // follows the copy.
            using (BypassPropertyChecks)
            {
                BlockNo = other.BlockNo;
                LocType = other.LocType;
                GShape = other.GShape;
                GColor = other.GColor;
                XPos = other.XPos;
                YPos = other.YPos;
                ZPos = other.ZPos;
                XNum = other.XNum;
                YNum = other.YNum;
                ZNum = other.ZNum;
                XInterstice = other.XInterstice;
                YInterstice = other.YInterstice;
                ZInterstice = other.ZInterstice;
                GLength = other.GLength;
                GWidth = other.GWidth;
                GHeight = other.GHeight;
                GWeight = other.GWeight;
                GoodsName = other.GoodsName;
                GoodsDescription = other.GoodsDescription;
                PackingGoodsID = other.PackingGoodsID;
                NestUnitRef = other.NestUnitRef;
                IsSimple = other.IsSimple;
            }
            // Set after the bypass block by plain assignment, because NestPackedUnit is a plain
            // field and not a registered property.
            NestPackedUnit = other.NestPackedUnit;
        }

        /// <summary>
        /// Counts start at 1, so a new block holds one item rather than none; base.Child_Create
        /// then runs the rule check.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                ID = Guid.NewGuid();
                XNum = YNum = ZNum = 1;
            }
            base.Child_Create();
        }

        private void Child_Fetch(LoadBlockDto data)
        {
            using (BypassPropertyChecks)
            {
                ID = data.ID;
                BlockNo = data.BlockNo;
                LocType = data.LocType;
                // A null shape in the row becomes 0, and since ToDtoData always writes a value,
                // the null is not kept.
                GShape = data.GShape.GetValueOrDefault();
                XPos = data.XPos;
                YPos = data.YPos;
                ZPos = data.ZPos;
                XNum = data.XNum;
                YNum = data.YNum;
                ZNum = data.ZNum;
                XInterstice = data.XInterstice;
                YInterstice = data.YInterstice;
                ZInterstice = data.ZInterstice;
                PackingGoodsID = data.PackingGoodsID;
                NestUnitRef = data.NestPackedUnitRef.GetValueOrDefault();
                IsSimple = data.IsSimple;
                GoodsName = data.GoodsTypeName;
                GoodsDescription = data.GoodsTypeDescription;
                // Goods sizes are stored as UnitX for width, UnitY for height and UnitZ for
                // length. ToDtoData uses the same pairing, so the two must change together.
                GWidth = data.UnitX;
                GHeight = data.UnitY;
                GLength = data.UnitZ;
                GWeight = data.UnitWeight;
                GColor = data.Color;
                TimeStamp = data.LastChanged;
            }
        }

        /// <summary>
        /// unitRef becomes BoxRef, which ties the row to the packed unit the parent passes in on
        /// insert and update.
        /// </summary>
        private LoadBlockDto ToDtoData(Guid unitRef)
        {
            return new LoadBlockDto
            {
                BoxRef = unitRef,
                ID = ID,
                BlockNo = BlockNo,
                LocType = LocType,
                GShape = GShape,
                XPos = XPos,
                YPos = YPos,
                ZPos = ZPos,
                XNum = XNum,
                YNum = YNum,
                ZNum = ZNum,
                XInterstice = XInterstice,
                YInterstice = YInterstice,
                ZInterstice = ZInterstice,
                PackingGoodsID = PackingGoodsID,
                NestPackedUnitRef = NestUnitRef == Guid.Empty ? (Guid?)null : NestUnitRef,
                IsSimple = IsSimple,
                GoodsTypeName = GoodsName,
                GoodsTypeDescription = GoodsDescription,
                UnitX = GWidth,
                UnitY = GHeight,
                UnitZ = GLength,
                UnitWeight = GWeight,
                Color = GColor,
                LastChanged = TimeStamp
            };
        }

        private void Child_Insert(PackedUnit unit)
        {
            // The parent unit comes in as the parameter, and its ID is written as the row's
            // BoxRef.
            LoadBlockDto dto = ToDtoData(unit.ID);
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ILoadBlockDal>().Insert(dto);
            }
            // Whatever LastChanged the provider leaves in the DTO becomes the new timestamp, which
            // the next update sends back.
            TimeStamp = dto.LastChanged;
        }

        private void Child_Update(PackedUnit unit)
        {
            LoadBlockDto dto = ToDtoData(unit.ID);
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ILoadBlockDal>().Update(dto);
            }
            TimeStamp = dto.LastChanged;
        }

        /// <summary>
        /// Deletes by the block's own ID; the unit parameter is not used here.
        /// </summary>
        private void Child_DeleteSelf(PackedUnit unit)
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ILoadBlockDal>().Delete(ID);
            }
        }
    }
}
