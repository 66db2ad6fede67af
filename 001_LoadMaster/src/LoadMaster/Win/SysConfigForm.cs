/*
 * Lets the user edit system-wide defaults kept as three SysConfig records: loading options for the
 * final stage, loading options for the interim stage, and six pack constraints. The constructor
 * puts two StageControler views on two tabs. The Load handler reads each record by key, turns its
 * DTO value into an editable object, and hands it to a view or to the grid. The OK handler turns
 * the edited objects back into DTOs, saves each record, and puts the same values into Csla's
 * LocalContext under the same keys before closing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LoadMaster.BusinessObject;
using LoadMaster.DataAccess;
using LoadMaster.Localization;

namespace LoadMaster.Win
{
    public partial class SysConfigForm : Telerik.WinControls.UI.RadForm
    {
        //声明一个默认装箱的对象
        LoadingControl DefaultOption = new LoadingControl();
        //声明一个砖块格挡的对象
        LoadingControl DefaultCollOption = new LoadingControl();
        /// <summary>
        /// Backs the pack-constraint grid with exactly six rows, filled in the Load handler and
        /// read back as DTOs on OK.
        /// </summary>
        PackConstrain[] s = new PackConstrain[6];
        /// <summary>
        /// Stage edits the record under DefaultLoadingOptions; Stage2 edits the record under
        /// DefaultPageC.
        /// </summary>
        StageControler Stage;
        StageControler Stage2;
        //在修改后点击确定保存到数据库
        SysConfig SaveSt;
        /// <summary>
        /// The records fetched in Load are kept here so OK writes its values back into those same
        /// records.
        /// </summary>
        SysConfig SaveStage2;
        SysConfig SaveConstrains;
        private System.ComponentModel.IContainer components;
        private Telerik.WinControls.UI.RadButton btnOk;
        private Telerik.WinControls.UI.RadButton btnCancel;
        private Telerik.WinControls.UI.RadPageView radPageView1;
        private Telerik.WinControls.UI.RadPageViewPage radPageViewPage1;
        private Telerik.WinControls.UI.RadPanel radPanel1;
        private Telerik.WinControls.UI.RadPageViewPage radPageViewPage2;
        private Telerik.WinControls.UI.RadPageViewPage radPageViewPage7;
        private Telerik.WinControls.UI.RadPageView radPageView2;
        private Telerik.WinControls.UI.RadPageViewPage radPageViewPage6;
        private Telerik.WinControls.UI.RadGridView radGridView1;
        private System.Windows.Forms.BindingSource packConstrainBindingSource;

        public SysConfigForm()
        {
            InitializeComponent();
            //给Stage和Stage2赋值

            Stage = new StageControler();
            // Both controllers use the same task type and differ only in their Stage index, 0 or
            // 1.
            Stage.Type = TaskType.SuperTwoStepLoading;
            Stage.Stage = 0;
            Stage.InitTitle();

            Stage2 = new StageControler();
            Stage2.Type = TaskType.SuperTwoStepLoading;
            Stage2.Stage = 1;

            // Each controller is docked to fill its own tab page.
            this.radPageViewPage1.Controls.Add(Stage);
            Stage.Dock = DockStyle.Fill;
            this.radPageViewPage2.Controls.Add(Stage2);
            Stage2.Dock = DockStyle.Fill;
        }

        private void SysConfigForm_Load(object sender, EventArgs e)   //窗体加载事件
        {
            this.ApplyResources();
            // The cast below expects this record's ConfigValue to be a LoadingOptionsDto; any
            // other type makes it throw.
            SaveSt = SysConfig.GetSysConfig(SysConfigItemKeys.DefaultLoadingOptions.ToString());
            LoadingOptionsDto option = (LoadingOptionsDto)SaveSt.ConfigValue;
            this.DefaultOption.GetData(option);
            // Stage.Options now refers to DefaultOption, so btnOk_Click reads the edits back
            // through Stage.Options.
            Stage.Options = DefaultOption; //调用子窗口的属性并赋值

            SaveStage2 = SysConfig.GetSysConfig(SysConfigItemKeys.DefaultPageC.ToString());
            LoadingOptionsDto option2 = (LoadingOptionsDto)SaveStage2.ConfigValue;
            DefaultCollOption.GetData(option2);
            Stage2.Options = DefaultCollOption;

            SaveConstrains = SysConfig.GetSysConfig(SysConfigItemKeys.DefaultPacConstrainers.ToString());
            PackConstrainDto[] ss = (PackConstrainDto[])SaveConstrains.ConfigValue;
            // Copies the first six stored constraints. A stored array shorter than six throws
            // IndexOutOfRangeException. Entries past six are ignored, and saving writes only these
            // six back.
            for (int i = 0; i < 6; i++)
            {
                s[i] = new PackConstrain();
                s[i].GetData(ss[i]);
            }
            // Because the grid is bound to the array, grid edits change these PackConstrain
            // objects in place.
            packConstrainBindingSource.DataSource = s;
        }
        private void ApplyResources()
        {
            Stage.ApplyResources();
            Stage2.ApplyResources();
            this.Text = ApplicationStrings.SystemSetting;
            this.radPageViewPage6.Text = ApplicationStrings.DefaultValue;
            this.radPageViewPage1.Text = ApplicationStrings.LoadingRulesForFinalStage;
            this.radPageViewPage2.Text = ApplicationStrings.LoadingRulesForInterimStage;
            this.radPageViewPage7.Text = ApplicationStrings.PackConstrains;
            // Column headers come from ApplicationStrings, so the grid follows the current UI
            // language like the tab titles and buttons.
            this.radGridView1.Columns[LmDefPackModeName.GetName()].HeaderText = ApplicationStrings.packMode;
            this.radGridView1.Columns[LmDefAllowed.GetName()].HeaderText = ApplicationStrings.Allow;
            this.radGridView1.Columns[LmDefSupportsOthers.GetName()].HeaderText = ApplicationStrings.SupportOthers;
            this.radGridView1.Columns[LmDefMaxlayer.GetName()].HeaderText = ApplicationStrings.Maxlayer;
            this.radGridView1.Columns[LmDefMaxOverhang.GetName()].HeaderText = ApplicationStrings.MaxOverhang;
            this.btnOk.Text = ApplicationStrings.OK;
            this.btnCancel.Text = ApplicationStrings.Cancel;
        }


        private void btnOk_Click(object sender, EventArgs e)       //点击确认事件
        {
            //保存到数据库sysConfig
            SaveSt.ConfigValue = Stage.Options.ToDtoData();
            // Each record is saved right after its value is set. If a Save throws, the later
            // saves, the LocalContext updates and Close are all skipped.
            SaveSt.Save();
            //save2
            SaveStage2.ConfigValue = Stage2.Options.ToDtoData();
            SaveStage2.Save();

            // Six edited rows become a six-element PackConstrainDto array.
            SaveConstrains.ConfigValue = s.Select(r => r.ToDtoData()).ToArray();
            SaveConstrains.Save();

            // The Contains check chooses between replacing an existing entry and adding a new one.
            // Code that reads LocalContext by these keys then sees the values just saved.
            if (Csla.ApplicationContext.LocalContext.Contains(SysConfigItemKeys.DefaultPacConstrainers.ToString()))
            {
                Csla.ApplicationContext.LocalContext[SysConfigItemKeys.DefaultPacConstrainers.ToString()] = SaveConstrains.ConfigValue;
            }
            else
            {
                Csla.ApplicationContext.LocalContext.Add(SysConfigItemKeys.DefaultPacConstrainers.ToString(), SaveConstrains.ConfigValue);
            }
            //保存直接放入内存

            if (Csla.ApplicationContext.LocalContext.Contains(SysConfigItemKeys.DefaultLoadingOptions.ToString()))
            {
                Csla.ApplicationContext.LocalContext[SysConfigItemKeys.DefaultLoadingOptions.ToString()] = SaveSt.ConfigValue;
            }
            else
            {
                Csla.ApplicationContext.LocalContext.Add(SysConfigItemKeys.DefaultLoadingOptions.ToString(), SaveSt.ConfigValue);
            }

            if (Csla.ApplicationContext.LocalContext.Contains(SysConfigItemKeys.DefaultPageC.ToString()))
            {
                Csla.ApplicationContext.LocalContext[SysConfigItemKeys.DefaultPageC.ToString()] = SaveStage2.ConfigValue;
            }
            else
            {
                Csla.ApplicationContext.LocalContext.Add(SysConfigItemKeys.DefaultPageC.ToString(), SaveStage2.ConfigValue);
            }
            // Reached only after all three saves and cache updates have finished.
            this.Close();

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without saving, so the stored records and LocalContext keep their earlier
            // values.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Frees designer-created components before the base form disposes itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
