/*
 * Builds a two-column editor for one stage's LoadingControl. The BindingSource is typed on
 * LoadingControl, so the constructor can bind every box before any object exists, and setting
 * Options later puts the real object under all bindings at once. Three list-backed rules get fixed
 * rows first, then reflection adds a check box for each bool and a number box for each int or
 * float property. The lists stay empty until ApplyResources runs, and the title stays blank until
 * InitTitle is called after Stage is set.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LoadMaster.BusinessObject;
using LoadMaster.DataAccess;
using LoadMaster.Localization;

namespace LoadMaster.Win
{
    /// <summary>
    /// The loading rules of one stage, bound to a LoadingControl: the choice of containers, the
    /// pile mode and the rest-layer mode from their lists, and a box for each other rule.
    /// </summary>
    public class StageControler : UserControl
    {
        /// <summary>
        /// Until Options is set, DataSource holds the LoadingControl type itself, so the Options
        /// getter returns null through its as cast.
        /// </summary>
        private readonly BindingSource binding = new BindingSource();
        private readonly Label title = new Label { AutoSize = true, Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold) };
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        private readonly ComboBox pileMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        private readonly ComboBox restLayerMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };

        public StageControler()
        {
            binding.DataSource = typeof(LoadingControl);
            table.Controls.Add(title);
            table.SetColumnSpan(title, 2);
            var containerSelect = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220, DataSource = Enum.GetValues(typeof(ContainerSelectMode)) };
            // The three lists bind through different properties. The enum list hands over the item
            // itself, and the pile list hands over its Mode member. The rest-layer list hands over
            // only its position, so the order of RestLayerComputeModeList's items is the number
            // stored.
            AddRow(nameof(LoadingControl.ContainerSelectMode), containerSelect, "SelectedItem");
            AddRow(nameof(LoadingControl.PileMode), pileMode, "SelectedValue");
            AddRow(nameof(LoadingControl.RestLayerMode), restLayerMode, "SelectedIndex");
            // Only writable properties declared on LoadingControl itself qualify; inherited ones
            // get no row, and neither does any type other than bool, int or float.
            foreach (var property in typeof(LoadingControl).GetProperties().Where(p => p.CanWrite && p.DeclaringType == typeof(LoadingControl)))
            {
                if (property.PropertyType == typeof(bool))
                {
                    AddRow(property.Name, new CheckBox(), "Checked");
                }
                else if ((property.PropertyType == typeof(float) || property.PropertyType == typeof(int))
                    && property.Name != nameof(LoadingControl.LoadStage) && property.Name != nameof(LoadingControl.RestLayerMode))
                {
                    // LoadStage gets no box, and RestLayerMode already has its combo box above.
                    // NumericUpDown keeps its default minimum of 0, so values run from 0 to
                    // 100000, with three decimals for float and whole numbers for int.
                    AddRow(property.Name, new NumericUpDown { Maximum = 100000, DecimalPlaces = property.PropertyType == typeof(float) ? 3 : 0 }, "Value");
                }
            }
            Controls.Add(table);
            ApplyResources();
        }

        public TaskType Type { get; set; }

        /// <summary>
        /// 0 for the final stage, 1 for the interim stage.
        /// </summary>
        public int Stage { get; set; }

        public LoadingControl Options
        {
            get { return binding.DataSource as LoadingControl; }
            set { binding.DataSource = value; }
        }

        /// <summary>
        /// Any Stage other than 0 gives the interim text.
        /// </summary>
        public void InitTitle()
        {
            title.Text = Stage == 0 ? ApplicationStrings.LoadingRulesForFinalStage : ApplicationStrings.LoadingRulesForInterimStage;
        }

        /// <summary>
        /// Fills the choice lists in the current language.
        /// </summary>
        public void ApplyResources()
        {
            pileMode.DisplayMember = "Name";
            pileMode.ValueMember = "Mode";
            // Each call replaces the items without touching the bindings, so it can be rerun after
            // the language changes.
            pileMode.DataSource = PileModeList.GetPileModeList();
            restLayerMode.DisplayMember = "Name";
            restLayerMode.DataSource = RestLayerComputeModeList.GetRestLayerComputeModeList();
        }

        private void AddRow(string property, Control editor, string editorProperty)
        {
            editor.Name = property;
            // The regex puts a space only where a lowercase letter meets a capital: PreferStand
            // becomes Prefer Stand, but XInterlace stays as it is.
            table.Controls.Add(new Label { Text = Regex.Replace(property, "(?<=[a-z])(?=[A-Z])", " "), AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(editor);
            // Formatting is on, so values are converted between the box and the property type.
            // OnPropertyChanged writes each change to the object at once, rather than when the box
            // is left.
            editor.DataBindings.Add(editorProperty, binding, property, true, DataSourceUpdateMode.OnPropertyChanged);
        }
    }
}
