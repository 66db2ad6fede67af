/*
 * UI tests that drive the real main window and its dialogs, each against a freshly registered
 * company, then check what the screens showed and what was stored. Calls such as ShowDialog block
 * the test until the dialog closes. So the Ui helpers queue a handler on a WinForms timer before
 * the menu click or button press that opens the dialog. The timer ticks inside the dialog's own
 * message loop, and the handler fills fields and presses a button that closes it. Values read
 * inside a handler go into outer variables and are asserted only after the blocking call returns.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LoadMaster.BusinessObject;
using LoadMaster.BusinessObject.Security;
using LoadMaster.DataAccess;
using LoadMaster.Localization;
using LoadMaster.Win;
using Telerik.WinControls.UI;
using Xunit;

namespace LoadMaster.Tests
{
    /// <summary>
    /// Drives the program's windows: a timer acts on a modal dialog once it is open.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Queues an action for the next modal dialog. Call it before whatever opens that dialog,
        /// because that call does not return until the dialog has closed.
        /// </summary>
        internal static void OnNextDialog(Action<Form> act)
        {
            // Of the modal, visible forms still open, the last in OpenForms is taken. So when a
            // dialog opens another, such as log-in then register, the inner one is found.
            When(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible), act);
        }

        /// <summary>
        /// Polls find every 50 ms on the UI thread until it returns non-null, then runs act once
        /// with that result.
        /// </summary>
        internal static void When<T>(Func<T> find, Action<T> act) where T : class
        {
            // A WinForms timer raises Tick through whichever message loop is running, including a
            // modal dialog's, so it keeps firing while the test is blocked in ShowDialog or a
            // click.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T found = find();
                // Nothing found yet, so the timer keeps running and tries again on the next tick.
                if (found == null)
                    return;
                // The timer is stopped before act runs. If act opens another dialog, the message
                // loop keeps pumping, and a live timer would run act again on the same form.
                timer.Stop();
                timer.Dispose();
                act(found);
            };
            timer.Start();
        }

        /// <summary>
        /// Searches all nested controls by name. First throws if no control of that name has type
        /// T.
        /// </summary>
        internal static T Find<T>(Control root, string name) where T : Control
        {
            return root.Controls.Find(name, true).OfType<T>().First();
        }

        internal static void Click(Control root, string name)
        {
            // Raises the button's Click as if the user had pressed it; this may open a dialog and
            // block.
            Find<Button>(root, name).PerformClick();
        }

        internal static void Menu(MainForm main, string name)
        {
            // Looks only one level down, at the items directly under each top-level menu. Single
            // throws if the name matches no item or more than one.
            main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                .Single(item => item.Name == name).PerformClick();
        }

        /// <summary>
        /// Chooses the size and weight units in the Units dialog.
        /// </summary>
        internal static void ChooseUnits(MainForm main, string size, string weight)
        {
            // The handler is queued before the Units menu click below, which blocks while the
            // dialog is open.
            OnNextDialog(form =>
            {
                // A unit name missing from the list gives IndexOf -1, which leaves the box with no
                // selection.
                Find<ComboBox>(form, "SizeUnit").SelectedIndex = Array.IndexOf(SmartUnit.SizeUnitNames, size);
                Find<ComboBox>(form, "WeightUnit").SelectedIndex = Array.IndexOf(SmartUnit.WeightUnitNames, weight);
                Click(form, "OkButton");
            });
            Menu(main, "Units");
        }

        /// <summary>
        /// Starts the main window as Main does, behind the licence check, and logs the
        /// administrator of a new company in through the log-in dialog; what the company has before
        /// is prepared first.
        /// </summary>
        internal static MainForm OpenMainWindow(out string user, Action prepare = null)
        {
            // Every test starts the program the same way before any window exists.
            Program.StartAsMainDoes();
            // The GUID in "N" form makes the e-mail unique, so each call registers its own company
            // and tests see none of each other's data.
            string name = "admin-" + Guid.NewGuid().ToString("N") + "@firm.example";
            Assert.True(RegisterCommand.DoRegister(name, "secret1", "Firm", "Boss").Succeeded);
            // Preparation logs in directly first, so data made by prepare belongs to the new
            // company before the window loads anything.
            if (prepare != null)
            {
                Program.LogIn(name, "secret1");
                prepare();
            }
            var main = new MainForm();
            // Queued before Show, since the log-in dialog is expected to appear and block during
            // it.
            OnNextDialog(login =>
            {
                Find<TextBox>(login, "UserName").Text = name;
                Find<TextBox>(login, "Password").Text = "secret1";
                Click(login, "OkButton");
            });
            main.Show();
            user = name;
            return main;
        }
    }

    /// <summary>
    /// Tests in the same xUnit collection run one after another, never in parallel with each other.
    /// </summary>
    [Collection("data")]
    public class WindowTests
    {
        [Fact]
        public void The_start_stops_at_the_licence_check_and_behind_it_a_company_registers_and_logs_in()
        {
            // Without the start below, validating the licence of this type is refused with "not
            // licensed" in the message.
            var refused = Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Startup.Bootstrap3)));
            Assert.Contains("not licensed", refused.Message);

            Program.StartAsMainDoes();
            string user = "boss-" + Guid.NewGuid().ToString("N") + "@firm.example";
            string wrongLogin = null;
            var main = new MainForm();
            // The log-in handler itself queues the register handler. The RegisterButton click then
            // blocks until registration is done, and only after that does the log-in continue.
            Ui.OnNextDialog(login =>
            {
                Ui.OnNextDialog(register =>
                {
                    Ui.Find<TextBox>(register, "Email").Text = user;
                    Ui.Find<TextBox>(register, "Password").Text = "secret1";
                    Ui.Find<TextBox>(register, "Company").Text = "Firm";
                    Ui.Click(register, "OkButton");
                });
                Ui.Click(login, "RegisterButton");
                // A wrong password first; the label text is read before the right password closes
                // the dialog.
                Ui.Find<TextBox>(login, "Password").Text = "wrong";
                Ui.Click(login, "OkButton");
                wrongLogin = Ui.Find<Label>(login, "Message").Text;
                Ui.Find<TextBox>(login, "Password").Text = "secret1";
                Ui.Click(login, "OkButton");
            });
            main.Show();

            Assert.Equal(ApplicationStrings.LoginFailed, wrongLogin);
            Assert.True(main.Visible);
            // After the dialog closes, the CSLA principal carries the name that was just
            // registered.
            Assert.Equal(user, Csla.ApplicationContext.User.Identity.Name);
            // Logging in fills the reference-data cache, so both lists are present.
            Assert.NotNull(Bootstrap.ReferenceDataCache.GetGoodsTypeList());
            Assert.NotNull(Bootstrap.ReferenceDataCache.GetContainerTypeList());
            Assert.NotNull(main.TaskTree);
            main.Close();
        }

        [Fact]
        public void The_settings_window_keeps_what_OK_saves_and_drops_what_Cancel_leaves()
        {
            MainForm main = Ui.OpenMainWindow(out _);
            // Both pages hold a control named CombineDepth, and Find searches the whole form, so
            // the page is located first and the search is limited to it.
            Func<Form, string, NumericUpDown> depth = (form, page) => Ui.Find<NumericUpDown>(Ui.Find<Control>(form, page), "CombineDepth");
            Ui.OnNextDialog(form =>
            {
                depth(form, "radPageViewPage1").Value = 4;
                // The second page is made the selected tab before its control is used.
                Ui.Find<TabControl>(form, "radPageView1").SelectedIndex = 1;
                depth(form, "radPageViewPage2").Value = 3;
                // Unticks LmDefAllowed in the third grid row; the second visit reads the same cell
                // back.
                Ui.Find<DataGridView>(form, "radGridView1").Rows[2].Cells["LmDefAllowed"].Value = false;
                Ui.Click(form, "btnOk");
            });
            Ui.Menu(main, "SystemSetting");

            // Filled by the second visit to the dialog and asserted only after it closes.
            decimal final = 0, interim = 0;
            object allowed = null;
            Ui.OnNextDialog(form =>
            {
                final = depth(form, "radPageViewPage1").Value;
                Ui.Find<TabControl>(form, "radPageView1").SelectedIndex = 1;
                interim = depth(form, "radPageViewPage2").Value;
                allowed = Ui.Find<DataGridView>(form, "radGridView1").Rows[2].Cells["LmDefAllowed"].Value;
                // Changed and then cancelled. The stored CombineDepth checked at the end is still
                // 4, not 9.
                depth(form, "radPageViewPage1").Value = 9;
                Ui.Click(form, "btnCancel");
            });
            Ui.Menu(main, "SystemSetting");
            Assert.Equal(4, final);
            Assert.Equal(3, interim);
            Assert.Equal(false, allowed);
            // Reads the setting from storage: the 4 saved by OK in the first visit survives the
            // cancelled 9.
            Assert.Equal(4f, ((LoadingOptionsDto)SysConfig.GetSysConfig(SysConfigItemKeys.DefaultLoadingOptions.ToString()).ConfigValue).CombineDepth);
            main.Close();
        }

        [Fact]
        public void Goods_types_and_container_types_are_added_edited_and_deleted_from_the_window()
        {
            MainForm main = Ui.OpenMainWindow(out _);
            string refused = null, rowError = null;
            string[] kindNames = null;
            Ui.OnNextDialog(form =>
            {
                var editor = (ListEditorForm)form;
                // Add puts a new goods type at index 0 of the editor's list.
                Ui.Click(editor, "AddButton");
                var goods = (GoodsType)editor.List[0];
                goods.Name = string.Empty;
                // An empty name makes the save fail. The form shows a message, and the row reports
                // a Name error through IDataErrorInfo.
                Ui.Click(editor, "SaveButton");
                refused = editor.Message.Text;
                rowError = ((IDataErrorInfo)goods)["Name"];
                // With a name the first save goes through, and the second save stores the later
                // change to the existing row.
                goods.Name = "carton";
                Ui.Click(editor, "SaveButton");
                ((GoodsType)editor.List[0]).Description = "boxed";
                Ui.Click(editor, "SaveButton");
                Ui.Click(editor, "CloseButton");
            });
            Ui.Menu(main, "GoodsTypes");
            Assert.NotEmpty(refused);
            Assert.NotEmpty(rowError);
            Assert.Equal("boxed", GoodsTypeList.GetGoodsTypeList().Single(g => g.Name == "carton").Description);

            Ui.OnNextDialog(form =>
            {
                var editor = (ListEditorForm)form;
                // Delete acts on the current row, so row 0 is made current first. The company owns
                // only this one goods type, so the list is empty afterwards.
                editor.Grid.CurrentCell = editor.Grid.Rows[0].Cells[0];
                Ui.Click(editor, "DeleteButton");
                Ui.Click(editor, "SaveButton");
                Ui.Click(editor, "CloseButton");
            });
            Ui.Menu(main, "GoodsTypes");
            Assert.Empty(GoodsTypeList.GetGoodsTypeList());

            Ui.OnNextDialog(form =>
            {
                var editor = (ListEditorForm)form;
                Ui.Click(editor, "AddButton");
                var box = (ContainerType)editor.List[0];
                // Editing the Type cell opens a ComboBox editing control. Its item texts are
                // compared with every CategoryOfContainer name in the order Enum.GetNames gives.
                editor.Grid.CurrentCell = editor.Grid.Rows[0].Cells["Type"];
                editor.Grid.BeginEdit(true);
                var kinds = (ComboBox)editor.Grid.EditingControl;
                kindNames = kinds.Items.Cast<object>().Select(kind => kinds.GetItemText(kind)).ToArray();
                kinds.SelectedItem = CategoryOfContainer.Container;
                // EndEdit commits the chosen kind to the row before the other fields are set and
                // saved.
                editor.Grid.EndEdit();
                box.Name = "20GP";
                box.InnerX = box.InnerY = box.InnerZ = 2;
                box.Maxload = 20000;
                Ui.Click(editor, "SaveButton");
                Ui.Click(editor, "CloseButton");
            });
            Ui.Menu(main, "ContainerTypes");
            Assert.Equal(Enum.GetNames(typeof(CategoryOfContainer)), kindNames);
            // Exactly one container type is stored, named 20GP with kind Container.
            Assert.Equal(new[] { "20GP", "Container" }, ContainerTypeList.GetContainerTypeList().Select(t => new[] { t.Name, t.Type.ToString() }).Single());
            main.Close();
        }

        [Fact]
        public void A_task_is_created_filled_saved_and_computed_from_the_window()
        {
            // The drum goods type is stored before the window opens, so the goods picker can offer
            // it by name.
            MainForm main = Ui.OpenMainWindow(out _, () =>
            {
                GoodsTypeList goodsTypes = GoodsTypeList.GetGoodsTypeList();
                GoodsType drum = GoodsType.NewGoodsType();
                drum.Name = "drum";
                drum.Length = drum.Width = 0.5f;
                drum.Height = 1.0f;
                goodsTypes.Add(drum);
                goodsTypes.Save();
            });
            ContainerTypeList types = Bootstrap.ReferenceDataCache.GetContainerTypeList();
            ContainerType box = ContainerType.NewContainerType();
            box.Name = "20GP";
            box.InnerX = box.OutX = 2.35f;
            box.InnerY = box.OutY = 2.39f;
            box.InnerZ = box.OutZ = 5.9f;
            box.Maxload = 28000;
            ContainerType pallet = ContainerType.NewContainerType();
            pallet.Name = "pallet";
            pallet.Type = CategoryOfContainer.FlatPallet;
            pallet.InnerX = pallet.OutX = 1.0f;
            pallet.InnerY = pallet.OutY = 0.12f;
            pallet.InnerZ = pallet.OutZ = 1.2f;
            pallet.Maxload = 1000;
            pallet.MaxPackHeight = 1.5f;
            pallet.ForkliftWays = 2;
            types.Add(box);
            types.Add(pallet);
            // The list returned by Save replaces the cached container types, so the new box and
            // pallet are known to the window.
            Bootstrap.ReferenceDataCache.SetContainerTypeList(types.Save());
            // Queues a handler that picks an item by its exact text, with a quantity and the
            // interim flag. The caller then opens the dialog with a menu item.
            Action<string, int, bool> pick = (name, quantity, interim) =>
            {
                Ui.OnNextDialog(form =>
                {
                    var items = Ui.Find<ComboBox>(form, "Item");
                    items.SelectedIndex = items.FindStringExact(name);
                    Ui.Find<NumericUpDown>(form, "Quantity").Value = quantity;
                    Ui.Find<CheckBox>(form, "Interim").Checked = interim;
                    Ui.Click(form, "OkButton");
                });
            };

            Ui.OnNextDialog(form =>
            {
                Ui.Find<TextBox>(form, "TaskName").Text = "shipment";
                Ui.Find<ComboBox>(form, "TaskType").SelectedItem = TaskType.TwoStepLoading;
                Ui.Click(form, "OkButton");
            });
            Ui.Menu(main, "NewTask");
            // Adds one empty goods line, which is then filled in directly on the task.
            Ui.Menu(main, "AddGoods");
            PackingGoods line = main.Task.PackingGoodsList.Single();
            line.Name = "carton";
            line.Length = 0.6f;
            line.Width = 0.4f;
            line.Height = 1.0f;
            line.Quantity = 10;
            pick("drum", 30, false);
            Ui.Menu(main, "AddGoodsOfType");
            // Both goods lines, carton and drum, are set to choose a pallet or box for interim
            // packing themselves.
            foreach (PackingGoods goods in main.Task.PackingGoodsList)
                goods.CaseInterim = InterimCaseMode.AutoSelectPalletOrBox;
            pick("20GP", 1, false);
            Ui.Menu(main, "AddContainer");
            // Ten pallets are added as interim containers; the loaded goods are packed onto them
            // before they go into the 20GP.
            pick("pallet", 10, true);
            Ui.Menu(main, "AddContainer");
            Ui.Menu(main, "SaveTask");
            // The solution node is selected before Compute, and the assert after Compute checks it
            // is still the selected node.
            main.TaskTree.SelectedNode = main.TaskTree.Nodes.Find(TreeViewNodeType.LoadingSulution.ToString(), true).Single();
            Ui.Menu(main, "Compute");
            Assert.Equal(TreeViewNodeType.LoadingSulution.ToString(), main.TaskTree.SelectedNode?.Name);
            var results = Ui.Find<RadGridView>(main.Detail, "DetailView");
            Ui.Menu(main, "SaveTask");

            Assert.Equal(new[] { "carton", "drum" }, main.Task.PackingGoodsList.Select(g => g.Name));
            Assert.NotEmpty(main.Task.InterimPackedUnits);
            // The result grid has one row per packed unit, final and interim.
            Assert.Equal(main.Task.PackedUnits.Count + main.Task.InterimPackedUnits.Count, results.Rows.Count);
            // Each row's volume use lies between 1% and 100%.
            Assert.All(results.Rows.Cast<DataGridViewRow>(), row => Assert.InRange((float)row.Cells["VolumeUtilization"].Value, 0.01f, 1f));
            TreeNode units = main.TaskTree.Nodes.Find(TreeViewNodeType.PackedUnitList.ToString(), true).Single();
            // Selecting the first packed unit shows its load blocks in the detail area.
            main.TaskTree.SelectedNode = units.Nodes[0];
            var blocks = Ui.Find<DataGridView>(main.Detail, "Blocks");
            Assert.True(blocks.Rows.Count > 0);
            // Re-read from storage, every loaded item is counted: unit quantity times the goods in
            // each block, and a nested interim unit counts its GQuantity. The expected total is 10
            // cartons plus 30 drums, which is 40.
            Assert.Equal(40, LoadingTask.GetLoadingTask(main.Task.ID).PackedUnits.Sum(u => u.Quantity * u.LoadBlocks.Sum(b => b.GoodsNumber * (b.NestPackedUnit == null ? 1 : b.NestPackedUnit.GQuantity))));
            main.Close();
        }

        [Fact]
        public void A_password_is_changed_from_the_window_only_with_the_right_old_one()
        {
            MainForm main = Ui.OpenMainWindow(out string user);
            string refused = null;
            Ui.OnNextDialog(form =>
            {
                Ui.Find<TextBox>(form, "OldPassword").Text = "wrong";
                Ui.Find<TextBox>(form, "NewPassword").Text = "secret2";
                Ui.Click(form, "OkButton");
                // The message may appear only after the click returns, so a second poll waits for
                // non-empty text and then retries with the right old password.
                Ui.When(() => Ui.Find<Label>(form, "Message").Text.Length > 0 ? form : null, f =>
                {
                    refused = Ui.Find<Label>(f, "Message").Text;
                    Ui.Find<TextBox>(f, "OldPassword").Text = "secret1";
                    Ui.Click(f, "OkButton");
                });
            });
            Ui.Menu(main, "ChangePassword");
            Assert.Equal(ApplicationStrings.OldPasswordWrong, refused);
            // Logging in with the new password succeeds, so the change was stored.
            Assert.Equal(LoginState.Success, LoginCommand.DoLogin(user, "secret2").State);
            main.Close();
        }

        /// <summary>
        /// Returns each context-menu item's text followed by the grid's NoDataText. The menu is
        /// shown and closed once before its items are read.
        /// </summary>
        private static string[] GridTexts(RadGridView grid)
        {
            grid.ContextMenuStrip.Show(grid, System.Drawing.Point.Empty);
            grid.ContextMenuStrip.Close();
            return grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).Concat(new[] { grid.NoDataText }).ToArray();
        }

        [Fact]
        public void The_grids_show_their_own_texts_in_English_and_after_the_switch_in_Traditional_Chinese()
        {
            MainForm main = Ui.OpenMainWindow(out string user);
            string[] english = null, chinese = null;
            Ui.OnNextDialog(form =>
            {
                english = GridTexts(((ListEditorForm)form).Grid);
                Ui.Click(form, "CloseButton");
            });
            Ui.Menu(main, "GoodsTypes");
            // Switches the interface to Traditional Chinese; the second visit reads the texts
            // under that culture.
            Ui.Menu(main, "zh-TW");
            Ui.OnNextDialog(form =>
            {
                chinese = GridTexts(((ListEditorForm)form).Grid);
                Ui.Click(form, "CloseButton");
            });
            Ui.Menu(main, "GoodsTypes");
            Ui.Menu(main, "en-US");

            // In English the NoDataText is the empty string, so the third entry is "".
            Assert.Equal(new[] { "Copy", "Delete row", "" }, english);
            Assert.Equal(new[] { "複製", "刪除列", "沒有資料可顯示" }, chinese);
            // The last switch, back to en-US, is stored in the user's profile.
            Assert.Equal("en-US", FreshData.Dal<IUserProfileDal>(1).Fetch(user).Culture);
            // Each of these ids has a text of its own.
            var provider = new MyTraditionalChineseRadGridLocalizationProvider();
            // Each pair of different ids must give different texts.
            Assert.NotEqual(provider.GetLocalizedString("FilterFunctionGreaterThan"), provider.GetLocalizedString("DragToGroupingLabel"));
            Assert.NotEqual(provider.GetLocalizedString("FilterFunctionIsNotEmpty"), provider.GetLocalizedString("RowIndent"));
            Assert.NotEqual(provider.GetLocalizedString("SortAscending"), provider.GetLocalizedString("GroupLabel"));
            main.Close();
        }

        [Fact]
        public void Sizes_and_weights_show_and_are_entered_in_the_chosen_units_and_are_stored_in_metres_and_kilograms()
        {
            MainForm main = Ui.OpenMainWindow(out string user, () =>
            {
                GoodsTypeList list = GoodsTypeList.GetGoodsTypeList();
                GoodsType carton = GoodsType.NewGoodsType();
                carton.Name = "carton";
                carton.Length = 0.6f;
                carton.Weight = 12;
                list.Add(carton);
                list.Save();
            });
            // The editor then shows and takes lengths in centimetres and weights in tonnes.
            Ui.ChooseUnits(main, "cm", "t");
            object shown = null;
            Ui.OnNextDialog(form =>
            {
                var editor = (ListEditorForm)form;
                // The stored 0.6 m is shown as 60 cm.
                shown = editor.Grid.Rows[0].Cells["DisplayLength"].Value;
                ((GoodsType)editor.List[0]).DisplayLength = 50;
                ((GoodsType)editor.List[0]).DisplayWeight = 0.02f;
                // Entered 50 cm and 0.02 t should be stored as 0.5 m and 20 kg, which the asserts
                // below check.
                Ui.Click(editor, "SaveButton");
                Ui.Click(editor, "CloseButton");
            });
            Ui.Menu(main, "GoodsTypes");
            // The profile is read while cm and t are still chosen; switching back to m and kg
            // comes after.
            UserProfileDto profile = FreshData.Dal<IUserProfileDal>(1).Fetch(user);
            Ui.ChooseUnits(main, "m", "kg");

            Assert.Equal(60f, shown);
            GoodsType stored = GoodsTypeList.GetGoodsTypeList().Single();
            // Compared to 4 and 3 decimal places to allow for float rounding in the conversion.
            Assert.Equal(0.5f, stored.Length, 4);
            Assert.Equal(20f, stored.Weight, 3);
            Assert.Equal(new[] { "cm", "t" }, new[] { SmartUnit.SizeUnitNames[profile.SizeUnitIndex], SmartUnit.WeightUnitNames[profile.WeightUnitIndex] });
            Assert.Equal("m", SmartUnit.Instance.CurrentSizeUnitName);
            main.Close();
        }

        [Fact]
        public void Mail_to_the_vendor_from_the_window_lands_with_the_users_text()
        {
            MainForm main = Ui.OpenMainWindow(out string user);
            string folder = Path.Combine(Path.GetTempPath(), "lm-mail-" + Guid.NewGuid().ToString("N"));
            // A local mail sink on port 2525 writes each received mail into this new temporary
            // folder.
            using (var sink = new MailSink(2525, folder))
            {
                Ui.OnNextDialog(form =>
                {
                    Ui.Find<TextBox>(form, "MailTitle").Text = "Question";
                    Ui.Find<TextBox>(form, "Details").Text = "How are drums stacked?";
                    Ui.Click(form, "OkButton");
                });
                Ui.Menu(main, "ContactVendor");
                // Waits inside the using block, so the sink is still listening while the vendor
                // mail is sent.
                sink.WaitForMail();
            }
            // Single requires exactly one mail file in the folder.
            string mail = File.ReadAllText(Directory.GetFiles(folder).Single());
            Assert.Contains("Question", mail);
            // The body joins the subscription id, the user and the user's text with "<>".
            Assert.Contains(GetSubscribeIDCommand.GetSubscribeId(user) + "<>" + user + "<>How are drums stacked?", mail);
            main.Close();
        }
    }
}
