/*
 * Presents an already-packed container, such as a filled pallet, as one Package that can be nested
 * inside another load. The constructor derives outer size, allowed orientations, weight, display
 * attributes and load-bearing level from the wrapped packed container, and sets the X and Z
 * interstices. The properties and GetPackedPackages delegate to that container, which lets callers
 * unwrap the nested contents again. Equality compares container and block contents.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using LoadMaster.Compute.Interface;

namespace MixPallets {
    class NestedContainerPackage : global::LoadMaster.Compute.BaseType.Package,global::LoadMaster.Compute.BaseType.IPackedContainer {
        #region Methods

        internal NestedContainerPackage(global::LoadMaster.Compute.BaseType.PackedContainer c, float e, float o, float p,
            int r) {
            _id = c.ID;
            _nestUnit = c;
            if (c.Container is PalletContainer) {
                PalletContainer pc = (PalletContainer) c.Container;

                // A pallet grows to cover any overhang of its blocks, plus a wall thickness on
                // both sides: pallet length 1200, blocks spanning 1250 and thickness 10 give 1270.
                _length = Math.Max(pc.ContainerLength, c.Blocks.MaxZOccupied - c.Blocks.MinZOccupied) +
                          2*pc.PackageThickness;
                _width = Math.Max(pc.ContainerWidth, c.Blocks.MaxXOccupied - c.Blocks.MinXOccupied) +
                         2*pc.PackageThickness;
                // Height stacks the pallet's own height, the blocks' Y extent and a single
                // thickness, since thickness is added only once vertically.
                _height = pc.ContainerHeight + c.Blocks.MaxYOccupied - c.Blocks.MinYOccupied + pc.PackageThickness;

                // A pallet with ForkliftWays 0 gets only orientation 0. Otherwise orientations 0
                // and 1 are both allowed, each with an unlimited count.
                if (pc.ForkliftWays == 0) {
                    _packConstrains = new PackConstrain[1];
                    _packConstrains[0] = new PackConstrain(0, true, true, int.MaxValue, 0.33f);
                }
                else {
                    _packConstrains = new PackConstrain[2];
                    _packConstrains[0] = new PackConstrain(0, true, true, int.MaxValue, 0.33f);
                    _packConstrains[1] = new PackConstrain(1, true, true, int.MaxValue, 0.33f);
                }
            }
            else {
                // Containers that are not pallets keep their own inner dimensions unchanged and
                // always allow both orientations.
                _length = c.Container.ContainerLength;
                _width = c.Container.ContainerWidth;
                _height = c.Container.ContainerHeight;

                _packConstrains = new PackConstrain[2];
                _packConstrains[0] = new PackConstrain(0, true, true, int.MaxValue, 0.33f);
                _packConstrains[1] = new PackConstrain(1, true, true, int.MaxValue, 0.33f);
            }

            _weight = c.TotalWeight;
            _id = Guid.NewGuid();
            _description = "";
            _name = Message.PackMixPackName + c.PackedPackages.CombineName + Message.SingleLayers;

            _shape = ShapeType.Cube;

            //颜色名称特殊属性取第一组
            if (c.PackedPackages != null && c.PackedPackages.Count > 0) {
                // When there are no packed packages, color, sequence, padding and group name stay
                // at their defaults.
                _color = c.PackedPackages[0].Color;
                _packSequence = c.PackedPackages[0].PackSequence;
                _isPadding = c.PackedPackages[0].IsPadding;
                _groupName = c.PackedPackages[0].GroupName;
            }

            // A value of -1 for r means take the weakest load-bearing level of the nested blocks.
            // Any other value is used as given.
            if (r == -1) {
                _loadBearingLevel = _nestUnit.Blocks.GetMinLoadBearingLevel();
            }
            else {
                _loadBearingLevel = r;
            }
            //嵌套单元属于单层解析单元，所以允许把提交间隙直接加入
            //但是问题在于，Nestunit垂直方向的Z提交间隙其实算不了，因为不能确定他厚度以上间隙多大
            XInterstice = e;
            ZInterstice = p;
            YInterstice = YInterstice;

            RebuildCuboids();
        }

        public IPackedContainer GetPackedContainer() {
            return _nestUnit;
        }

        internal PackageList GetPackedPackages() {
            return _nestUnit.PackedPackages;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Valid volume counts the nested blocks, not the container's outer size.
        /// </summary>
        public override float ValidVolume {
            get { return _nestUnit.Blocks.TotalValidVolume; }
        }
        
        public Container Container {
            get { return _nestUnit.Container; }
        }

        public BlockList Blocks {
            get { return _nestUnit.Blocks; }
        }
       
        public VolumeList RestVolumes {
            get { return _nestUnit.RestVolumes; }
        }

        #endregion

        /// <summary>
        /// The clone shares the same nested packed container with the original.
        /// </summary>
        public NestedContainerPackage ShallowClone() {
            return (NestedContainerPackage) MemberwiseClone();
        }

        public override bool Equals(object obj) {
            // An exact runtime type match is required, so an instance of a derived type never
            // equals this one.
            if (obj == null || GetType() != obj.GetType()) {
                return false;
            }

            NestedContainerPackage p = obj as NestedContainerPackage;
            if (GetPackedContainer().Container.Equals(p.GetPackedContainer().Container) &&
                BlockList.ContainsSameBlocks(GetPackedContainer().Blocks, p.GetPackedContainer().Blocks)) {
                return true;
            }

            return false;
        }

        [SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode() {
            // Equality compares the container and block contents, so every instance shares one hash
            // value.
            return 0;
        }
    }
}
