/*
 * Holds the captions a load report prints. The constructor copies each one once into a private
 * field, from the localized application strings or, for the two unit values, from the current unit
 * settings. Callers read them through get-only properties, so an instance is a snapshot: strings
 * or units changed after construction are not seen until a new instance is made. NetWeight alone
 * has a setter, and the constructor fills it through that setter rather than through its field.
 * The class is marked serializable, so the captions travel with it as field values.
 */
using System;
using System.Collections.Generic;
using LoadMaster.Localization;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// 报告中用到的字符串资源
    /// </summary>
    [Serializable]
    public class ReportStringResources
    {
        /// <summary>
        /// Captured from PalletLoadResultList near the end of the constructor, together with its
        /// container counterpart.
        /// </summary>
        private string _palletLoadResultList;     //报告名称

        /// <summary>
        /// Pallet Load Result List
        /// </summary>
        public string PalletLoadResultList
        {
            get { return _palletLoadResultList; }
        }

        private string _containerLoadResultList;     //报告名称

        /// <summary>
        /// Container Load Result List
        /// </summary>
        public string ContainerLoadResultList
        {
            get { return _containerLoadResultList; }
        }

        private string _loadResultList;     //报告名称

        /// <summary>
        /// 装载结果列表
        /// </summary>
        public string LoadResultList
        {
            get { return _loadResultList; }
        }

        /// <summary>
        /// The four dimension captions are read one after another in the constructor; each getter
        /// below returns the stored text without any further lookup.
        /// </summary>
        private string _length;     //长   
        /// <summary>
        /// 长
        /// </summary>
        public string Length
        {
            get { return _length; }
        }

        private string _width;     //宽   

        /// <summary>
        /// 宽
        /// </summary>
        public string Width
        {
            get { return _width; }
        }

        private string _height;     //高   

        /// <summary>
        /// 高
        /// </summary>
        public string Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Filled from the Weight string; NetWeight, further down, is a separate caption filled
        /// from NetWeight.
        /// </summary>
        private string _weight;     //重   

        /// <summary>
        /// 重量
        /// </summary>
        public string Weight
        {
            get { return _weight; }
        }

        private string _description;     //描述   

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        private string _summary;     //小结   

        /// <summary>
        /// 小结
        /// </summary>
        public string Summary
        {
            get { return _summary; }
        }

        /// <summary>
        /// From and To take the DeparturePoint and Destination strings.
        /// </summary>
        private string _from;     //起始地   

        /// <summary>
        /// 起始地
        /// </summary>
        public string From
        {
            get { return _from; }
        }

        private string _to;     //目的地   

        /// <summary>
        /// 目的地
        /// </summary>
        public string To
        {
            get { return _to; }
        }

        private string _name;     //名称    

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Read from the ShippingDate caption, so it holds label text, not a date value.
        /// </summary>
        private string _shippingDate;     //装运日期   

        /// <summary>
        /// shipping date
        /// </summary>
        public string ShippingDate
        {
            get { return _shippingDate; }
        }

        /// <summary>
        /// SizeUnit and WeightUnit hold captions for the unit labels, while UnitOfSize and
        /// UnitOfWeight below hold the unit names themselves.
        /// </summary>
        private string _sizeUnit;     //尺寸单位   

        /// <summary>
        /// 尺寸单位
        /// </summary>
        public string SizeUnit
        {
            get { return _sizeUnit; }
        }

        private string _weightUnit;     //重量单位   

        /// <summary>
        /// 重量单位
        /// </summary>
        public string WeightUnit
        {
            get { return _weightUnit; }
        }

        private string _unitOfSize;     //尺寸单位值   

        /// <summary>
        /// 尺寸单位值
        /// </summary>
        public string UnitOfSize
        {
            get { return _unitOfSize; }
        }

        private string _unitOfWeight;     //重量单位值     

        /// <summary>
        /// 重量单位值
        /// </summary>
        public string UnitOfWeight
        {
            get { return _unitOfWeight; }
        }

        private string _loadUnitList;

        /// <summary>
        /// 装载结果列表
        /// </summary>
        public string LoadUnitList
        {
          get { return _loadUnitList; }
        }

        /// <summary>
        /// Every backing field is assigned here and, apart from NetWeight's setter, nowhere else; a
        /// field added without a line here stays null and its property returns null.
        /// </summary>
        public ReportStringResources()
        {
            // _loadResultList and, further down, _loadUnitList both take LoadedResultsList, so
            // LoadResultList and LoadUnitList return the same text.
            _loadResultList = ApplicationStrings.LoadedResultsList;

            //尺寸
            _length = ApplicationStrings.Length;
            _width = ApplicationStrings.Width;
            _height = ApplicationStrings.Height;
            _weight = ApplicationStrings.Weight;
            _description = ApplicationStrings.Description;

            _shippingDate = ApplicationStrings.ShippingDate;
            _summary = ApplicationStrings.Summary;
            _sum = ApplicationStrings.Sum;

            _from = ApplicationStrings.DeparturePoint;
            _to = ApplicationStrings.Destination;

            //单位
            _sizeUnit = ApplicationStrings.SizeUnit;
            _weightUnit = ApplicationStrings.WeightUnit;
            // Unlike the other fields, these two take whatever SmartUnit.Instance reports as the
            // current unit names at construction time, so reports built after a unit change need a
            // new instance.
            _unitOfSize = SmartUnit.Instance.CurrentSizeUnitName;
            _unitOfWeight = SmartUnit.Instance.CurrentWeightUnitName;

            _loadUnitList = ApplicationStrings.LoadedResultsList;

            //index page 
            _name = ApplicationStrings.Name;
            _volUseRate = ApplicationStrings.VolumeUtilization;
            _weightUseRate = ApplicationStrings.WeightUtilization;
            _packedGoodsQuantity = ApplicationStrings.GoodsQuantity;

            _goodsManifest = ApplicationStrings.GoodsMenifest;
          
            _totalGoodsVol = ApplicationStrings.TotalVolume;
            _totalGoodsWeight = ApplicationStrings.TotalWeight;
            _inputQuantity = ApplicationStrings.Input;
            _packedQuantity = ApplicationStrings.Packed;
            _leftQuantity = ApplicationStrings.Rest;
            _generatedByLoadMaster = ApplicationStrings.TheReportGeneratedByTheLoadMaster;

            // OperateGuide is filled from the mainReport string, so its text is the main report
            // caption even though the field is named for a guide.
            _operateGuide = ApplicationStrings.mainReport;

            //Report 4 and 5.
            _remainderHeightwize = ApplicationStrings.RemainderHeightwize;
            _remainderLengthwize = ApplicationStrings.RemainderLengthwize;
            _remainderWidthwize = ApplicationStrings.RemainderWidthwize;
            _innerQuantityTotal = ApplicationStrings.InnerQuantity;

            _containerLoadResultList = ApplicationStrings.ContainerLoadResultList;
            _palletLoadResultList = ApplicationStrings.PalletLoadResultList;
            // Assigned through the property, which writes _netWeight; unlike every other caption,
            // callers can replace this value later.
            NetWeight = ApplicationStrings.NetWeight;
        }

        /// <summary>
        /// The index-page captions begin here; their values come from the VolumeUtilization,
        /// WeightUtilization and GoodsQuantity strings.
        /// </summary>
        private string _volUseRate;

        /// <summary>
        /// 容积装载率
        /// </summary>
        public string VolUseRate
        {
            get { return _volUseRate; }
        }

        private string _weightUseRate;

        /// <summary>
        /// 重量装载率
        /// </summary>
        public string WeightUseRate
        {
            get { return _weightUseRate;}
        }

        private string _packedGoodsQuantity;

        /// <summary>
        /// 装载箱数量
        /// </summary>
        public string PackedGoodsQuantity
        {
            get {return _packedGoodsQuantity;}
        }

        private string _totalGoodsVol;

        /// <summary>
        /// 总体积
        /// </summary>
        public string TotalGoodsVolume
        {
            get { return _totalGoodsVol; }
        }

        private string _totalGoodsWeight;

        /// <summary>
        /// 总重量
        /// </summary>
        public string TotalGoodsWeight
        {
            get { return _totalGoodsWeight; }
        }

        private string _goodsManifest;

        /// <summary>
        /// 装箱清单
        /// </summary>
        public string GoodsManifest
        {
            get {return _goodsManifest;}
        }

        private string _inputQuantity;

        /// <summary>
        /// 输入数量
        /// </summary>
        public string InputQuantity
        {
            get {return _inputQuantity;}
        }

        private string _packedQuantity;

        /// <summary>
        /// 箱数量
        /// </summary>
        public string PackedQuantity
        {
            get { return _packedQuantity;}
        }

        private string _leftQuantity;

        /// <summary>
        /// 剩余数量
        /// </summary>
        public string LeftQuantity
        {
            get { return _leftQuantity;}
        }

        /// <summary>
        /// Filled from the Sum string in the constructor, next to the summary caption rather than
        /// with the other quantity captions.
        /// </summary>
        private string _sum;

        /// <summary>
        /// 总计
        /// </summary>
        public string Sum
        {
            get { return _sum;}
        }

        private string _generatedByLoadMaster;

       
        /// <summary>
        /// 生成本报告的软件
        /// </summary>
        public string GeneratedByLoadMaster
        {
            get { return _generatedByLoadMaster;}
        }

        private string _operateGuide;

        /// <summary>
        /// Main Report.
        /// </summary>
        public string OperateGuide
        {
            get { return _operateGuide;}
        }

        private string _remainderLengthwize;

        /// <summary>
        /// Remainder Length.
        /// </summary>
        public string RemainderLengthwize
        {
            get {return _remainderLengthwize;}
        }

        private string _remainderWidthwize;

        /// <summary>
        /// Remainder width.
        /// </summary>
        public string RemainderWidthwize
        {
            get {  return _remainderWidthwize;}
        }

        private string _remainderHeightwize;

        /// <summary>
        /// Remainder Height.
        /// </summary>
        public string RemainderHeightwize
        {
            get { return _remainderHeightwize;}
        }

        private string _innerQuantityTotal;

        /// <summary>
        /// Returns the InnerQuantity caption stored by the constructor; the property name adds
        /// Total, but the text is the same string.
        /// </summary>
        public string InnerQuantityTotal
        {
            get { return _innerQuantityTotal;}
        }

        private string _netWeight;

        /// <summary>
        /// The only writable caption: setting it replaces the text for every later read from this
        /// instance, and the new value is what serialization carries.
        /// </summary>
        public string NetWeight
        {
            get { return _netWeight;}
            set { _netWeight = value; }
        }
    }
}
