/*
 * Models a container whose front section has a raised platform, which splits its usable space into
 * two loading volumes. The constructor derives usable sizes from the inner sizes minus the safety
 * margins, taking X as width, Y as height and Z as length. It then builds a full available volume,
 * a front volume resting on the platform, and a back volume behind it. GetInitialVolumes returns
 * the front and back volumes, and ValidCapacity adds up their capacities. ApplyHeight first gives
 * the container its own copies of both volumes, then trims them to a trial height.
 */
using System;
using System.Collections.Generic;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// 高低台集装箱，箱体被分解为两部分。高低台部分，高度为HathpaceHeight，长度为HathpaceLength。
    /// </summary>
    public class HighLowPlatformContainer : Container, IComparable
    {
        private readonly float _hathpaceLength;

        private readonly float _hathpaceHeight;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public HighLowPlatformContainer()
            : base()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// 
        /// <param name="id">集装箱ID号</param>
        /// 
        /// <param name="containerTypeName">集装箱类型名，如20',40',40'HC</param>
        /// 
        /// <param name="containerTypeID">集装箱类型ID号</param>
        /// 
        /// <param name="cost">集装箱单价</param>
        /// 
        /// <param name="containerLength">集装箱长度</param>
        /// 
        /// <param name="containerWidth">集装箱宽度</param>
        /// 
        /// <param name="containerHeight">集装箱高度</param>
        /// 
        /// <param name="containerWeight">集装箱自重</param>
        /// 
        /// <param name="maxLoad">集装箱最大承载重量</param>
        /// 
        /// <param name="containerInnerLength">集装箱内长</param>
        /// 
        /// <param name="containerInnerWidth">集装箱内宽</param>
        /// 
        /// <param name="contaienrInnerHeight">集装箱内高</param>
        /// 
        /// <param name="lengthSave">集装箱长度安全量</param>
        /// 
        /// <param name="widthSave">集装箱宽度安全量，暂时不用</param>
        /// 
        /// <param name="heightSave">集装箱高度安全量</param>
        /// 
        /// <param name="hathpaceLength">集装箱高低台长度</param>
        /// 
        /// <param name="hathpaceHeight">集装箱高低台高度值</param>
        public HighLowPlatformContainer(Guid id,
                                        string containerTypeName,
                                        Guid containerTypeID,
                                        float cost,
                                        float containerLength,
                                        float containerWidth,
                                        float containerHeight,
                                        float containerWeight,
                                        float maxLoad,
                                        float containerInnerLength,
                                        float containerInnerWidth,
                                        float contaienrInnerHeight,
                                        float lengthSave,
                                        float widthSave,
                                        float heightSave,
                                        float hathpaceLength,
                                        float hathpaceHeight
                                        )
            : base(id,
                  containerTypeName,
                  containerTypeID,
                  cost,
                  containerLength,
                  containerWidth,
                  containerHeight,
                  containerWeight,
                  maxLoad)
        {
            //可用长度
            _lengthForUse = containerInnerLength - lengthSave;
            // Width and height margins are subtracted in the same way as the length margin; for
            // example, inner length 12000 with lengthSave 100 leaves 11900.
            _widthForUse = containerInnerWidth - widthSave;
            _heightForUse = contaienrInnerHeight - heightSave;

            //箱内部尺寸
            _innerX = containerInnerWidth;
            // Inner sizes map width to X, height to Y and length to Z, the same axes the volumes
            // below use.
            _innerY = contaienrInnerHeight;
            _innerZ = containerInnerLength;

            // The platform fields are set before the volumes are built because the front volume
            // reads HathpaceHeight.
            _hathpaceHeight = hathpaceHeight;
            _hathpaceLength = hathpaceLength;

            // Covers the whole usable space from the origin, including the platform.
            _avalilableVolume = new Volume(0,  //x
                                          0,  //y
                                          0,  //z
                                          _widthForUse, //xSize
                                          _heightForUse,  //ySize
                                          _lengthForUse,  //zSize
                                          VolumeType.FloorLevel
                                          );
            // Starts on top of the platform and spans Z from 0 to hathpaceLength. Example: a
            // usable height of 2650 with a 300 platform gives a front volume 2350 high, starting
            // at Y 300.
            _frontVol = new Volume(0,
                                  hathpaceHeight,
                                  0,
                                  _widthForUse,
                                  _heightForUse - HathpaceHeight,
                                  hathpaceLength,
                                  VolumeType.FloorLevel
                                  );
            // Sits on the floor at Z = hathpaceLength with the full usable height. With a usable
            // length of 11900 and a 3000 platform, it is 8900 long.
            _backVol = new Volume(0,
                                  0,
                                  hathpaceLength,
                                  _widthForUse,
                                  _heightForUse,
                                  _lengthForUse - hathpaceLength,
                                  VolumeType.FloorLevel
                                  );
        }

        #region Public Propertys
        /// <summary>
        /// 高低台长度
        /// </summary>
        public float HathpaceLength
        {
            get { return _hathpaceLength; }
        }
        /// <summary>
        /// 高低台高度
        /// </summary>
        public float HathpaceHeight
        {
            get { return _hathpaceHeight; }
        }

        /// <summary>
        /// 可用容量，等于高低台后容积加底层容积
        /// </summary>
        public override float ValidCapacity
        {
            get
            {
                // Counts only the two loading volumes, so the space under the platform is left
                // out.
                return this._backVol.Capacity + this._frontVol.Capacity;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Because of the cast to Container, an argument of any other type throws
        /// InvalidCastException.
        /// </summary>
        int IComparable.CompareTo(Object other)
        {
            return CompareTo((Container)other);
        }

        /// <summary>
        /// 返回集装箱的高低台容积和高低台后容积。
        /// </summary>
        internal override IEnumerable<Volume> GetInitialVolumes()
        {
            VolumeList vl = new VolumeList();
            // The default constructor builds no volumes, so these checks let such an instance
            // return an empty list. Otherwise the front volume comes first.
            if (_frontVol != null)
            {
                vl.Add(_frontVol);
            }
            if (_backVol != null)
            {
                vl.Add(_backVol);
            }
            return vl;
        }

        /// <summary>
        /// 设定容器的高度值为指定值
        /// </summary>
        /// <param name="tryHeight">待试验高度</param>
        internal override void ApplyHeight(float tryHeight)
        {
            base.ApplyHeight(tryHeight);
            // The base replaces the available volume; the front and back volumes are replaced too
            // before they are resized, so a clone does not share them with the original.
            _frontVol = _frontVol.Clone();
            _backVol = _backVol.Clone();
            // Example: a trial height of 2400 with a 300 platform makes the front volume 2100 high
            // and the back volume 2400 high.
            this.FrontVolume.YSize = tryHeight - this.HathpaceHeight;
            this.BackVolume.YSize = tryHeight;
        }

        #endregion 

        /// <summary>
        /// 集装箱克隆
        /// </summary>
        /// <returns>克隆后的新集装箱</returns>
        public HighLowPlatformContainer Clone()
        {
            // This is a shallow copy; ApplyHeight gives a container its own volumes before it
            // changes them.
            HighLowPlatformContainer gottenContainer = (HighLowPlatformContainer)this.MemberwiseClone();
            return gottenContainer;
        }
    }
} 
