using LoadMaster.Compute.BaseType;

namespace PalletLayouts
{
    /// <summary>
    /// Package pile.
    /// </summary>
    internal class PalletLayout
    {
        /// <summary>
        /// Build the package pile.
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="xNum"></param>
        /// <param name="zNum"></param>
        /// <param name="locType"></param>
        /// <param name="pallet"></param>
        internal PalletLayout(float[] dimension, int xNum, int zNum, int locType, Container pallet)
        {
            _dimension = dimension;
            _xNum = xNum;
            _zNum = zNum;
            _locType = locType;
            _pallet = pallet;
            // The volume is the pallet footprint times the pile counts. For example, a 1.2 x 1.0
            // pallet with 3 x 2 stacks gives 1.2 * 1.0 * 6 = 7.2. The pallet height does not enter
            // the result.
            _volume = pallet.ContainerLength * pallet.ContainerWidth * xNum * zNum;
        }

        private readonly float _volume;
        /// <summary>
        /// Get the volume this package pile contains.
        /// </summary>
        internal float GetTotalVolume()
        {
            return _volume;
        }


        private readonly int _locType;
        /// <summary>
        /// Get the location type.
        /// </summary>
        internal int LocType
        {
            get { return _locType; }
        }



        /// <summary>
        /// Get number of packages in a unit pallet area.
        /// </summary>
        internal int GetLayerCount()
        {
            // This gives the number of stacks in one layer, for example 3 x 2 = 6.
            return this._xNum * this._zNum;
        }

        private readonly Container _pallet;
        /// <summary>
        /// Get the pallet in which this package pile is sit.
        /// </summary>
        internal Container Pallet
        {
            get { return _pallet; }
        }

        private readonly int _xNum;
        /// <summary>
        /// Get the number of packages in the x-axis direction.
        /// </summary>
        internal int XNum
        {
            get { return _xNum; }
        }

        private readonly int _zNum;
        /// <summary>
        /// Get the number of packages in the z-axis direction.
        /// </summary>
        internal int ZNum
        {
            get { return _zNum; }
        }



        private readonly float[] _dimension;
        /// <summary>
        /// Get an array presenting the dimensions of this package pile.
        /// </summary>
        internal float[] GetDimensions()
        {
            // The stored array is returned directly, so changes made by a caller also change this
            // layout.
            return _dimension;
        }
    }
}
