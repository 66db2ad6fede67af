/*
 * Holds one orientation's stacking rule as a CSLA child object that is stored only as part of its
 * owner. Values come in from a DTO through GetData or from the portal through Child_Fetch, and go
 * back out through ToDtoData; Clone pairs the two to copy a rule. The child save methods write
 * nothing, so the rule is persisted only when its owner's row is saved.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The stacking rule of one of the six orientations of a goods type or a goods line: whether
    /// it may stand so, whether it carries others, how many layers high and how far it may
    /// overhang (percent). It is stored with its owner's row.
    /// </summary>
    [Serializable]
    public class PackConstrain : BusinessBase<PackConstrain>
    {
        public static readonly PropertyInfo<int> LocTypeProperty = RegisterProperty<int>(c => c.LocType);
        public int LocType
        {
            get { return GetProperty(LocTypeProperty); }
            private set { LoadProperty(LocTypeProperty, value); }
        }

        /// <summary>
        /// A new rule is allowed and supports others, with 100 layers and 33 percent overhang, from
        /// these registered defaults, until GetData or Child_Fetch overwrites them.
        /// </summary>
        public static readonly PropertyInfo<bool> AllowProperty = RegisterProperty<bool>(c => c.Allow, null, true);
        public bool Allow
        {
            get { return GetProperty(AllowProperty); }
            set { SetProperty(AllowProperty, value); }
        }

        public static readonly PropertyInfo<bool> SupportProperty = RegisterProperty<bool>(c => c.Support, null, true);
        public bool Support
        {
            get { return GetProperty(SupportProperty); }
            set { SetProperty(SupportProperty, value); }
        }

        public static readonly PropertyInfo<int> MaxLayerProperty = RegisterProperty<int>(c => c.MaxLayer, null, 100);
        public int MaxLayer
        {
            get { return GetProperty(MaxLayerProperty); }
            set { SetProperty(MaxLayerProperty, value); }
        }

        public static readonly PropertyInfo<float> MaxOverhangProperty = RegisterProperty<float>(c => c.MaxOverhang, null, 33f);
        public float MaxOverhang
        {
            get { return GetProperty(MaxOverhangProperty); }
            set { SetProperty(MaxOverhangProperty, value); }
        }

        public PackConstrain()
        {
            // Marking it as a child means it cannot be saved by itself and is saved as part of its
            // parent.
            MarkAsChild();
        }

        public static PackConstrain CreateNewEmptyObj(int locType)
        {
            var constrain = new PackConstrain();
            constrain.LocType = locType;
            return constrain;
        }

        public PackConstrain Clone()
        {
            // The copy takes its values through a DTO, so it shares nothing with this rule, and
            // later edits to either one stay apart.
            var copy = CreateNewEmptyObj(LocType);
            copy.GetData(ToDtoData());
            return copy;
        }

        public void GetData(PackConstrainDto data)
        {
            // Authorization and rule checks are skipped while the DTO values are copied in, so no
            // rule runs on a half-copied rule.
            using (BypassPropertyChecks)
            {
                LocType = data.LocType;
                Allow = data.Allow;
                Support = data.SupportOthers;
                MaxLayer = data.Maxlayer;
                MaxOverhang = data.MaxOverhang;
            }
        }

        public PackConstrainDto ToDtoData()
        {
            return new PackConstrainDto { LocType = LocType, Allow = Allow, SupportOthers = Support, Maxlayer = MaxLayer, MaxOverhang = MaxOverhang };
        }

        private void Child_Create(int locType)
        {
            LocType = locType;
            // Rules run once after LocType is set, so a new rule's broken-rule state is known at
            // once.
            BusinessRules.CheckRules();
        }

        private void Child_Fetch(int locType, bool allow, bool support, int maxLayer, float maxOverhang)
        {
            LocType = locType;
            // LoadProperty puts the stored values in without rules or change marking, so a fetched
            // rule starts out unchanged.
            LoadProperty(AllowProperty, allow);
            LoadProperty(SupportProperty, support);
            LoadProperty(MaxLayerProperty, maxLayer);
            LoadProperty(MaxOverhangProperty, maxOverhang);
        }

        // The values are written with the owner's row, so saving a rule on its own does nothing.
        private void Child_Insert() { }

        private void Child_Update() { }

        private void Child_DeleteSelf() { }
    }
}
