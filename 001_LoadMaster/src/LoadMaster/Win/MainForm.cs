/*
 * Runs the application's main window. After a log-in dialog it loads the user's unit profile and
 * language and lists the stored loading tasks as top-level tree nodes, each tagged with its ID.
 * Selecting a node parses the node's Name back into its TreeViewNodeType. The first selection of a
 * task loads that task and builds its subtree, and each selection replaces the right-hand panel
 * with a property grid, stage editor, 3D view, report or list grid for that node. The task field
 * holds the task that the task menu acts on. Menu changes go through WithTask, which rebuilds that
 * task's subtree and selects the node at the same position again.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bootstrap;
using LoadMaster.BusinessObject;
using LoadMaster.DataAccess;
using LoadMaster.Localization;
using LoadMasterDataImport;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Localization;

namespace LoadMaster.Win
{
    /// <summary>
    /// The main window: after the log-in, the task tree on the left (each task with its goods,
    /// containers, loading rules, results and reports) and the selected part on the right; the
    /// menus reach the goods and container types, the system settings, the members and the
    /// computing of a task.
    /// </summary>
    public class MainForm : RadForm
    {
        /// <summary>
        /// HideSelection is off so the chosen node stays marked while the focus is in the detail
        /// panel.
        /// </summary>
        private readonly TreeView taskTree = new TreeView { Name = "TaskTree", Dock = DockStyle.Left, Width = 280, HideSelection = false };
        private readonly RadPanel detail = new RadPanel { Name = "Detail", Dock = DockStyle.Fill };
        private readonly ToolStripStatusLabel label = new ToolStripStatusLabel(ApplicationStrings.Ready);
        /// <summary>
        /// The task the task menu works on. It is set when a task node is first selected, by
        /// NewTask and by saving, and cleared by DeleteTask; FillTaskNode builds from this field,
        /// not from the node.
        /// </summary>
        private LoadingTask task;

        public MainForm()
        {
            Instance = this;
            Text = ApplicationStrings.MainTitle;
            ClientSize = new System.Drawing.Size(1100, 700);
            var menu = new MenuStrip { Name = "Menu" };
            menu.Items.Add(Menu(ApplicationStrings.File,
                Item("ImportOldData", ApplicationStrings.ImportOldData, ImportOldData),
                Item("Exit", ApplicationStrings.Exit, Close)));
            menu.Items.Add(Menu(ApplicationStrings.Data,
                Item("GoodsTypes", ApplicationStrings.GoodsTypes, EditGoodsTypes),
                Item("ContainerTypes", ApplicationStrings.ContainerTypes, EditContainerTypes),
                Item("SystemSetting", ApplicationStrings.SystemSetting, () => ShowDialog(new SysConfigForm()))));
            // Each task item except NewTask and DeleteTask goes through WithTask, so it does
            // nothing without an open task and refreshes the tree afterwards; saving replaces the
            // open task with the object that Save returns.
            menu.Items.Add(Menu(ApplicationStrings.TaskMenu,
                Item("NewTask", ApplicationStrings.NewTask, NewTask),
                Item("AddGoods", ApplicationStrings.AddGoods, () => WithTask(t => t.PackingGoodsList.AddNew())),
                Item("AddGoodsOfType", ApplicationStrings.AddGoodsOfType, AddGoodsOfType),
                Item("AddContainer", ApplicationStrings.AddContainer, AddContainer),
                Item("SaveTask", ApplicationStrings.SaveTask, () => WithTask(t => task = t.Save())),
                Item("Compute", ApplicationStrings.Compute, Compute),
                Item("DeleteTask", ApplicationStrings.DeleteTask, DeleteTask)));
            menu.Items.Add(Menu(ApplicationStrings.UserMenu,
                Item("ChangePassword", ApplicationStrings.ChangePassword, () => ShowDialog(new ChangePasswordForm())),
                Item("AddMember", ApplicationStrings.AddMember, () => ShowDialog(new MemberForm())),
                Item("Units", ApplicationStrings.Units, () =>
                {
                    // After the units change, the selected part is shown again so its figures are
                    // built with the new units.
                    ShowDialog(new UnitsForm());
                    if (taskTree.SelectedNode != null)
                        ShowDetail(taskTree.SelectedNode);
                }),
                Item("en-US", new CultureInfo("en-US").NativeName, () => ChooseLanguage("en-US")),
                Item("zh-TW", new CultureInfo("zh-TW").NativeName, () => ChooseLanguage("zh-TW")),
                Item("ContactVendor", ApplicationStrings.ContactVendor, () => ShowDialog(new VendorMailForm()))));
            var status = new StatusStrip();
            status.Items.Add(label);
            taskTree.AfterSelect += (s, e) => ShowDetail(e.Node);
            // The fill panel is added first so it is docked last and takes the room the tree, menu
            // and status strip leave.
            Controls.Add(detail);
            Controls.Add(taskTree);
            Controls.Add(menu);
            Controls.Add(status);
            MainMenuStrip = menu;
            // The log-in runs on Load, once the window exists to own the log-in dialog.
            Load += (s, e) => Start();
        }

        public static MainForm Instance { get; private set; }

        /// <summary>
        /// The status line.
        /// </summary>
        public ToolStripStatusLabel Label
        {
            get { return label; }
        }

        public TreeView TaskTree
        {
            get { return taskTree; }
        }

        public RadPanel Detail
        {
            get { return detail; }
        }

        /// <summary>
        /// The task being worked on.
        /// </summary>
        public LoadingTask Task
        {
            get { return task; }
        }

        /// <summary>
        /// Log-in first; then the reference lists and the tasks.
        /// </summary>
        private void Start()
        {
            using (var login = new LoginForm())
            {
                // A cancelled log-in closes the window before any data is read.
                if (login.ShowDialog(this) != DialogResult.OK)
                {
                    Close();
                    return;
                }
            }
            // These steps need the logged-in identity, so they run only after a successful log-in;
            // the profile's culture is applied before the tree is filled.
            ReferenceDataCache.InitGoodsType();
            SmartUnit.Instance.LoadProfile(Csla.ApplicationContext.User.Identity.Name);
            SetLanguage(SmartUnit.Instance.Profile.Culture);
            LoadTasks();
        }

        /// <summary>
        /// The user's language, kept in the profile.
        /// </summary>
        private void ChooseLanguage(string culture)
        {
            // The culture is stored in the profile, so Start applies it again at the next log-in.
            SmartUnit.Instance.Profile.Culture = culture;
            SmartUnit.Instance.SaveProfile();
            SetLanguage(culture);
        }

        /// <summary>
        /// The grids show their own texts in the language; Traditional Chinese has its own texts,
        /// every other language the English ones.
        /// </summary>
        private void SetLanguage(string culture)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            RadGridLocalizationProvider.CurrentProvider = culture == "zh-TW"
                ? new MyTraditionalChineseRadGridLocalizationProvider()
                : (RadGridLocalizationProvider)new MyEnglishRadGridLocalizationProvider();
            // Invalidate(true) repaints the detail panel and all its children under the new
            // culture.
            detail.Invalidate(true);
        }

        /// <summary>
        /// Imports the goods types, container types and tasks of an old database file.
        /// </summary>
        private void ImportOldData()
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                using (new StatusBusy(ApplicationStrings.Importing))
                {
                    new DataImporter(dialog.FileName).ImportAll();
                }
            }
            // The tree is reloaded only when a file was chosen, because a cancelled dialog returns
            // earlier.
            LoadTasks();
        }

        private void LoadTasks()
        {
            // Rebuilds every top-level node from GetLoadingTaskList and drops all nodes that were
            // there before.
            taskTree.Nodes.Clear();
            foreach (LoadingTaskDto item in LoadingTaskList.GetLoadingTaskList())
            {
                // The Tag is the task ID; ShowDetail loads the task only while the Tag is still a
                // Guid.
                TreeNode node = Node(TreeViewNodeType.Summary, item.Name, item.ID);
                // An empty child gives the node an expand mark before its real children are built.
                node.Nodes.Add(string.Empty);
                taskTree.Nodes.Add(node);
            }
        }

        private void ShowDialog(Form form)
        {
            // The form is disposed once its dialog closes.
            using (form)
            {
                form.ShowDialog(this);
            }
        }

        private void EditGoodsTypes()
        {
            ShowDialog(new ListEditorForm(ApplicationStrings.GoodsTypes, ReferenceDataCache.GetGoodsTypeList(), list =>
            {
                // The list returned by Save goes into the cache, and the editor gets the cached
                // list back to go on editing.
                ReferenceDataCache.SetGoodsTypeList(((GoodsTypeList)list).Save());
                return ReferenceDataCache.GetGoodsTypeList();
            }));
        }

        private void EditContainerTypes()
        {
            ShowDialog(new ListEditorForm(ApplicationStrings.ContainerTypes, ReferenceDataCache.GetContainerTypeList(), list =>
            {
                ReferenceDataCache.SetContainerTypeList(((ContainerTypeList)list).Save());
                return ReferenceDataCache.GetContainerTypeList();
            }));
        }

        private void NewTask()
        {
            using (var form = new TaskForm())
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                // The new task becomes the open task before FillTaskNode, which builds from the
                // field. Selecting the node then shows it through AfterSelect, and because its Tag
                // is no longer a Guid it is not loaded again.
                task = form.Task;
                TreeNode node = Node(TreeViewNodeType.Summary, task.Name, task.ID);
                taskTree.Nodes.Add(node);
                FillTaskNode(node);
                taskTree.SelectedNode = node;
            }
        }

        private void AddGoodsOfType()
        {
            WithTask(t =>
            {
                using (var form = new PickForm(ApplicationStrings.AddGoodsOfType, ReferenceDataCache.GetGoodsTypeList().ToList(), false))
                {
                    // Nothing is added when the pick is cancelled or no item was chosen.
                    if (form.ShowDialog(this) != DialogResult.OK || form.Item == null)
                        return;
                    PackingGoods goods = PackingGoods.CreateNewPackingGoods((GoodsType)form.Item);
                    goods.Quantity = form.Quantity;
                    t.PackingGoodsList.Add(goods);
                }
            });
        }

        private void AddContainer()
        {
            WithTask(t =>
            {
                using (var form = new PickForm(ApplicationStrings.AddContainer, ReferenceDataCache.GetContainerTypeList().ToList(), true))
                {
                    if (form.ShowDialog(this) != DialogResult.OK || form.Item == null)
                        return;
                    // Stage 0 goes into the final containers and any other stage into the interim
                    // boxes, matching FillTaskNode, where LoadStage 0 is labelled the final stage.
                    PackingContainer container = PackingContainer.CreateNewPackingContainer((ContainerType)form.Item, form.Stage);
                    container.Quantity = form.Quantity;
                    (form.Stage == 0 ? t.PackingContainerList : t.InterimBoxList).Add(container);
                }
            });
        }

        private void Compute()
        {
            WithTask(t =>
            {
                // The plan is computed synchronously inside StatusBusy; WithTask then rebuilds the
                // subtree so the result nodes list the new packed units.
                using (new StatusBusy(ApplicationStrings.Computing))
                {
                    t.ComputeLoadPlan();
                }
            });
        }

        private void DeleteTask()
        {
            if (task == null)
                return;
            // A task that was never saved has nothing stored, so the form only drops it.
            if (!task.IsNew)
                LoadingTask.DeleteLoadingTask(task.ID);
            task = null;
            // The shown part is removed and the tree is rebuilt from the stored list.
            detail.Controls.Clear();
            LoadTasks();
        }

        /// <summary>
        /// Runs a change on the open task and shows the task again, with the node selected before
        /// showing its part as it is now.
        /// </summary>
        private void WithTask(Action<LoadingTask> change)
        {
            if (task == null)
                return;
            // The change runs on the field, so a change that assigns task, as saving does, makes
            // the lookup below use the new object.
            change(task);
            // The task node is matched by ID rather than by reference, because saving puts a new
            // object in the field.
            TreeNode node = taskTree.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag is LoadingTask current && current.ID == task.ID);
            if (node != null)
            {
                // Records the child indexes from the selected node up to the task node; the index
                // nearest the task node ends on top. For example, the third goods line pushes 2,
                // then 0 for the goods list.
                var place = new System.Collections.Generic.Stack<int>();
                TreeNode selected = taskTree.SelectedNode;
                for (; selected != null && selected != node; selected = selected.Parent)
                    place.Push(selected.Index);
                node.Text = task.Name;
                FillTaskNode(node);
                // When the selection lies outside this task, the walk ends at null and the
                // selection is left as it is.
                if (selected == null)
                    return;
                // The path is followed only while each index still exists. With the path 0 then 2
                // and only two goods lines left, the walk stops on the goods list node.
                while (place.Count > 0 && place.Peek() < selected.Nodes.Count)
                    selected = selected.Nodes[place.Pop()];
                // Selecting the node that is already selected raises no AfterSelect, so its part
                // is shown directly.
                if (taskTree.SelectedNode == selected)
                    ShowDetail(selected);
                else
                    taskTree.SelectedNode = selected;
            }
        }

        private void FillTaskNode(TreeNode node)
        {
            // The Tag changes from the ID to the task object, which keeps ShowDetail from loading
            // it again; the children are rebuilt from scratch on every call.
            node.Tag = task;
            node.Nodes.Clear();
            TreeNode goods = Add(node.Nodes, TreeViewNodeType.PackingGoodsList, ApplicationStrings.Goods, task.PackingGoodsList);
            foreach (PackingGoods line in task.PackingGoodsList)
                Add(goods.Nodes, TreeViewNodeType.PackingGoods, line.Name, line);
            TreeNode containers = Add(node.Nodes, TreeViewNodeType.PackingContainerList, ApplicationStrings.Containers, task.PackingContainerList);
            foreach (PackingContainer container in task.PackingContainerList)
                Add(containers.Nodes, TreeViewNodeType.PackingContainer, container.Name, container);
            TreeNode boxes = Add(node.Nodes, TreeViewNodeType.InterimPackingBoxList, ApplicationStrings.InterimBoxes, task.InterimBoxList);
            foreach (PackingContainer container in task.InterimBoxList)
                Add(boxes.Nodes, TreeViewNodeType.PackingContainer, container.Name, container);
            // One node for each loading rule; LoadStage 0 gets the final-stage label and any other
            // stage the interim-stage label.
            foreach (LoadingControl control in task.LoadingControls)
                Add(node.Nodes, TreeViewNodeType.LoadingControl, control.LoadStage == 0 ? ApplicationStrings.LoadingRulesForFinalStage : ApplicationStrings.LoadingRulesForInterimStage, control);
            // The Results and Report nodes carry the task, and their list children carry the
            // packed unit lists that ShowDetail hands to grids and reports.
            TreeNode solution = Add(node.Nodes, TreeViewNodeType.LoadingSulution, ApplicationStrings.Results, task);
            TreeNode units = Add(solution.Nodes, TreeViewNodeType.PackedUnitList, ApplicationStrings.LoadedResultsList, task.PackedUnits);
            foreach (PackedUnit unit in task.PackedUnits)
                Add(units.Nodes, TreeViewNodeType.PackedUnit, unit.Name, unit);
            TreeNode interim = Add(solution.Nodes, TreeViewNodeType.InterimPackedBoxList, ApplicationStrings.InterimResults, task.InterimPackedUnits);
            foreach (PackedUnit unit in task.InterimPackedUnits)
                Add(interim.Nodes, TreeViewNodeType.InterimPackedBox, unit.Name, unit);
            TreeNode report = Add(node.Nodes, TreeViewNodeType.TaskReport, ApplicationStrings.Report, task);
            Add(report.Nodes, TreeViewNodeType.PackedUnitListReport, ApplicationStrings.ContainerLoadResultList, task.PackedUnits);
            Add(report.Nodes, TreeViewNodeType.InterimPackedBoxListReport, ApplicationStrings.PalletLoadResultList, task.InterimPackedUnits);
            Add(report.Nodes, TreeViewNodeType.AllReport, ApplicationStrings.mainReport, task);
        }

        private static TreeNode Add(TreeNodeCollection nodes, TreeViewNodeType type, string text, object tag)
        {
            TreeNode node = Node(type, text, tag);
            nodes.Add(node);
            return node;
        }

        private static TreeNode Node(TreeViewNodeType type, string text, object tag)
        {
            // Name holds the node type, which ShowDetail parses back with Enum.Parse.
            return new TreeNode(text) { Name = type.ToString(), Tag = tag };
        }

        /// <summary>
        /// Shows the part of the task that the node stands for.
        /// </summary>
        private void ShowDetail(TreeNode node)
        {
            var type = (TreeViewNodeType)Enum.Parse(typeof(TreeViewNodeType), node.Name);
            // Only a task node still tagged with its Guid loads the task. That task becomes the
            // open task, and its placeholder child is replaced by the real subtree.
            if (type == TreeViewNodeType.Summary && node.Tag is Guid id)
            {
                task = LoadingTask.GetLoadingTask(id);
                FillTaskNode(node);
            }
            Control view;
            switch (type)
            {
                case TreeViewNodeType.Summary:
                case TreeViewNodeType.PackingGoods:
                case TreeViewNodeType.PackingContainer:
                    // Task, goods and container nodes show their tagged object in a property grid.
                    view = new PropertyGrid { SelectedObject = node.Tag };
                    break;
                case TreeViewNodeType.LoadingControl:
                    var stage = new StageControler { Stage = ((LoadingControl)node.Tag).LoadStage, Type = task.Type };
                    stage.InitTitle();
                    stage.Options = (LoadingControl)node.Tag;
                    view = stage;
                    break;
                case TreeViewNodeType.PackedUnit:
                case TreeViewNodeType.InterimPackedBox:
                    view = new PackedUnitView((PackedUnit)node.Tag);
                    break;
                case TreeViewNodeType.LoadingSulution:
                case TreeViewNodeType.TaskReport:
                    // The results node and the report node both show one summary line for each
                    // final and interim packed unit.
                    view = Grid(Summary(task.PackedUnits.Concat(task.InterimPackedUnits)));
                    break;
                case TreeViewNodeType.PackedUnitListReport:
                case TreeViewNodeType.InterimPackedBoxListReport:
                    view = new ReportView(task, node.Text, (PackedUnitList)node.Tag);
                    break;
                case TreeViewNodeType.AllReport:
                    view = new ReportView(task, node.Text, task.PackedUnits.Concat(task.InterimPackedUnits));
                    break;
                default:
                    // The list nodes carry their list as Tag and show it as a grid.
                    view = Grid((IList)node.Tag);
                    break;
            }
            // The single view replaces whatever the panel held before.
            view.Name = "DetailView";
            view.Dock = DockStyle.Fill;
            detail.Controls.Clear();
            detail.Controls.Add(view);
        }

        private static RadGridView Grid(IList items)
        {
            // Hides the new-row line, so the grid offers no row to append to the bound list.
            return new RadGridView { DataSource = items, AllowUserToAddRows = false };
        }

        /// <summary>
        /// One line a packed unit: its goods, weight and the share of its room they take.
        /// </summary>
        private static IList Summary(System.Collections.Generic.IEnumerable<PackedUnit> units)
        {
            // Anonymous rows give the grid a fixed set of columns, with the weight passed through
            // SmartUnit for display.
            return units.Select(u => new
            {
                u.Name,
                u.ContainerName,
                u.Quantity,
                Goods = u.GQuantity,
                Weight = SmartUnit.Instance.GetWeightWithFitAccuacy(u.GWeightKg),
                VolumeUtilization = VolumeUtilization(u)
            }).ToList();
        }

        /// <summary>
        /// The share of the unit's room that its blocks take; a pallet's room goes up to its max
        /// pack height.
        /// </summary>
        internal static float VolumeUtilization(PackedUnit unit)
        {
            // A flat pallet's height is its MaxPackHeight; any other unit uses its inner height.
            float height = unit.CType == (int)CategoryOfContainer.FlatPallet ? unit.MaxPackHeight : unit.InnerY;
            float room = unit.InnerX * height * unit.InnerZ;
            // A room of zero gives 0 instead of a division by zero. For example, inner sizes 100 x
            // 200 x 100 give a room of 2,000,000, and blocks summing to 1,500,000 give 0.75.
            return room > 0 ? unit.LoadBlocks.Sum(b => b.XSize * b.YSize * b.ZSize) / room : 0f;
        }

        private static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
        {
            var menu = new ToolStripMenuItem(text);
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        private static ToolStripMenuItem Item(string name, string text, Action act)
        {
            var item = new ToolStripMenuItem(text) { Name = name };
            item.Click += (s, e) => act();
            return item;
        }
    }
}
