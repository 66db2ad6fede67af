/*
 * Describes a box container: maps its inner length, width and height onto Z, X and Y, shrinks them
 * by save margins into the usable volume, and can reserve two corner blocks as pre-occupied space.
 */
using System;


namespace LoadMaster.Compute.BaseType
{
    public class BoxContainer : Container, IComparable
    {
        public BoxContainer() { }

        /// <summary>
        /// Length goes to Z, width to X and height to Y; usable sizes subtract the save margins,
        /// e.g. inner width 235 with widthSave 5 leaves 230 in X.
        /// </summary>
        public BoxContainer(Guid id, string containerTypeName, Guid containerTypeID, float cost, float containerLength, float containerWidth, float containerHeight, float containerWeight
            , float maxLoad, float containerInnerLength, float containerInnerWidth, float containerInnerHeight
            , float lengthSave, float widthSave, float heightSave
            , float cornerXSize, float cornerYSize, float cornerZSize)
            : base(id, containerTypeName, containerTypeID, cost, containerLength, containerWidth, containerHeight, containerWeight, maxLoad)
        {
            _innerZ = containerInnerLength;
            _innerX = containerInnerWidth; _innerY = containerInnerHeight;
            _lengthForUse = containerInnerLength - lengthSave; _widthForUse = containerInnerWidth - widthSave;
            _heightForUse = containerInnerHeight - heightSave;
            _preOccupiedVolumes = new VolumeList();
            // Both corners are reserved only when all three corner sizes exceed 0.0001; they sit
            // at X 0 and at the far X wall, at the top of the inner height, measured from inner
            // rather than usable sizes.
            if (cornerXSize > 0.0001 && cornerYSize > 0.0001 && cornerZSize > 0.0001)
            {
                Volume cornerOccupied_1 = new Volume(0.0f, _innerY - cornerYSize, 0.0f, cornerXSize, cornerYSize, cornerZSize, int.MaxValue);
                Volume cornerOccupied_3 = new Volume(_innerX - cornerXSize, _innerY - cornerYSize, 0.0f, cornerXSize, cornerYSize, cornerZSize, int.MaxValue);
                _preOccupiedVolumes.Add(cornerOccupied_1);
                _preOccupiedVolumes.Add(cornerOccupied_3);                
            }
            _avalilableVolume = new Volume(0.0f, 0.0f, 0.0f, _widthForUse, _heightForUse, _lengthForUse, VolumeType.FloorLevel);

            
        }

        #region IComparable Members

        int IComparable.CompareTo(object other)
        {
            // A non-Container argument makes the cast throw InvalidCastException.
            return this.CompareTo((Container)other);
        }

        #endregion

        public BoxContainer Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares reference fields such
            // as the pre-occupied volume list with this instance.
            return (BoxContainer)this.MemberwiseClone();
        }
    }
}
