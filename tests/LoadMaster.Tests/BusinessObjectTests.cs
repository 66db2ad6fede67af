/*
 * Drives the business objects end to end under a signed-in user. Each test first calls
 * Program.RegisterAndLogIn, which runs the start-up initializers, registers a company under a
 * fresh administrator name and puts that identity into ApplicationContext.User, so every later
 * fetch, save and permission check runs as that user and sees only that company's rows. The tests
 * then create, save, refetch, edit and delete objects, and check that what comes back matches what
 * was written. NewTask and Line build a task with a container and goods lines for the loading
 * tests. BusinessRuleTests covers validation, role checks and refused stale saves.
 */
using System;
using System.Linq;
using System.Security;
using Csla;
using Csla.Security;
using LoadMaster.BusinessObject;
using LoadMaster.BusinessObject.Security;
using LoadMaster.DataAccess;
using Xunit;

namespace LoadMaster.Tests
{
    /// <summary>
    /// The start behind the licence check, and a company of the test's own with its signed-in
    /// administrator.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Runs the two initializers in this order. Every RegisterAndLogIn calls it, so within one
        /// test run both initializers run again for each test.
        /// </summary>
        internal static void StartAsMainDoes()
        {
            Bootstrap2.Bootstrapper.Initialize();
            Bootstrap.ReferenceDataCache.InitializeDataAccess();
        }

        /// <summary>
        /// Registers a new company and signs its administrator in; returns the user name.
        /// </summary>
        internal static string RegisterAndLogIn()
        {
            StartAsMainDoes();
            // The "N" format gives 32 hex digits without hyphens, so each test registers a name no
            // earlier test has used. Registering an existing name is refused, as DataLayerTests
            // shows.
            string user = "admin-" + Guid.NewGuid().ToString("N") + "@firm.example";
            Assert.True(RegisterCommand.DoRegister(user, "secret1", "Firm", "Boss").Succeeded);
            LogIn(user, "secret1");
            return user;
        }

        /// <summary>
        /// Any later call that checks roles or company ownership runs as the user signed in here,
        /// until the next LogIn replaces them.
        /// </summary>
        internal static void LogIn(string user, string password)
        {
            LoginCommand login = LoginCommand.DoLogin(user, password);
            Assert.Equal(LoginState.Success, login.State);
            // Business-object role checks read this principal, so the roles asserted below and the
            // SecurityException cases follow whoever signed in last.
            ApplicationContext.User = new CslaPrincipal(login.Identity);
            // Runs only after the new principal is set, so the goods-type cache is filled while
            // the new user is signed in.
            Bootstrap.ReferenceDataCache.InitGoodsType();
        }
    }

    /// <summary>
    /// xUnit never runs tests of the same collection in parallel. That matters here because
    /// ApplicationContext.User and the DalFactory connection strings are static and shared.
    /// </summary>
    [Collection("data")]
    public class BusinessObjectTests
    {
        [Fact]
        public void A_company_registers_and_its_members_log_in_change_passwords_and_are_added()
        {
            string admin = Program.RegisterAndLogIn();
            Assert.Equal(admin, ApplicationContext.User.Identity.Name);
            Assert.IsType<PTIdentity>(ApplicationContext.User.Identity);
            Assert.True(ApplicationContext.User.IsInRole(RoleTypes.Admin.ToString()));
            // A wrong password comes back as NameError, the same state the data layer gives for an
            // unknown user name.
            Assert.Equal(LoginState.NameError, LoginCommand.DoLogin(admin, "wrong").State);
            // The subscribe ID ties a user to its company. The last assertion compares it across
            // two users.
            Assert.NotEqual(Guid.Empty, GetSubscribeIDCommand.GetSubscribeId(admin));

            var done = new System.Threading.ManualResetEventSlim();
            int result = -1;
            // The call is asynchronous. The callback stores the result code and signals the event,
            // and the test blocks on that event for up to 30 seconds. A result of 0 means the old
            // password matched, while the data layer returns 1 for a wrong one.
            ChangeClientUserPasswordCommand.BeginExcute(admin, "secret1", "secret2", (o, e) => { result = e.Object.Result; done.Set(); });
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(0, result);
            Assert.Equal(LoginState.Success, LoginCommand.DoLogin(admin, "secret2").State);

            NewClientMemberData member = NewClientMemberData.CreateNewClientMemberData();
            member.Username = "clerk-" + Guid.NewGuid().ToString("N");
            member.Password = "clerk1";
            // The PowerUser assertion below depends on this flag. The viewer in BusinessRuleTests
            // leaves it unset and is refused edits.
            member.IsDesigner = true;
            Assert.True(AddClientUserCommand.AddMember(member).Succeeded);
            Program.LogIn(member.Username, "clerk1");
            Assert.True(ApplicationContext.User.IsInRole(RoleTypes.PowerUser.ToString()));
            Assert.Equal(GetSubscribeIDCommand.GetSubscribeId(admin), GetSubscribeIDCommand.GetSubscribeId(member.Username));
        }

        [Fact]
        public void System_settings_of_both_stages_and_the_pack_constraints_are_read_changed_and_saved()
        {
            Program.RegisterAndLogIn();
            SysConfig final = SysConfig.GetSysConfig(SysConfigItemKeys.DefaultLoadingOptions.ToString());
            SysConfig interim = SysConfig.GetSysConfig(SysConfigItemKeys.DefaultPageC.ToString());
            SysConfig constrains = SysConfig.GetSysConfig(SysConfigItemKeys.DefaultPacConstrainers.ToString());
            // The pack-constraint setting holds an array of PackConstrainDto, and the seed gives
            // it six entries.
            Assert.Equal(6, ((PackConstrainDto[])constrains.ConfigValue).Length);

            var control = new LoadingControl();
            // GetData loads the stored options into the control. ToDtoData then builds the DTO
            // that is written back, so the CombineDepth change travels through the control.
            control.GetData((LoadingOptionsDto)final.ConfigValue);
            control.CombineDepth = 3.5f;
            final.ConfigValue = control.ToDtoData();
            // Save returns the persisted object, so the variable is reassigned to that object.
            final = final.Save();
            var rules = (PackConstrainDto[])constrains.ConfigValue;
            rules[2].Allow = false;
            // rules is the array the setting already holds. Assigning a copy hands the setter a
            // different instance than the one it has.
            constrains.ConfigValue = rules.ToArray();
            constrains.Save();

            Assert.Equal(3.5f, ((LoadingOptionsDto)SysConfig.GetSysConfig(SysConfigItemKeys.DefaultLoadingOptions.ToString()).ConfigValue).CombineDepth);
            // Saving the final-stage options must leave the interim-stage value unchanged. The old
            // and re-read RequiredMinVolRateForMakeUnitLoad are compared for that.
            Assert.Equal(((LoadingOptionsDto)interim.ConfigValue).RequiredMinVolRateForMakeUnitLoad,
                ((LoadingOptionsDto)SysConfig.GetSysConfig(SysConfigItemKeys.DefaultPageC.ToString()).ConfigValue).RequiredMinVolRateForMakeUnitLoad);
            Assert.False(((PackConstrainDto[])SysConfig.GetSysConfig(SysConfigItemKeys.PackConstrain.ToString()).ConfigValue)[2].Allow);

            SysConfig added = SysConfig.NewSysConfig("TestSetting");
            added.ConfigValue = "x";
            added = added.Save();
            // The store assigns a positive Id on the first save, and it is visible only on the
            // object Save returns.
            Assert.True(added.Id > 0);
            SysConfig.DeleteSysConfig("TestSetting");
            Assert.Throws<DataNotFoundException>(() => SysConfig.GetSysConfig("TestSetting"));
        }

        [Fact]
        public void Goods_types_are_added_checked_saved_edited_and_deleted_through_their_list()
        {
            Program.RegisterAndLogIn();
            GoodsTypeList list = Bootstrap.ReferenceDataCache.GetGoodsTypeList();
            // A newly registered company starts with no goods types, even though the seeded
            // database holds one under Guid.Empty.
            Assert.Empty(list);
            Assert.NotNull(Bootstrap.ReferenceDataCache.GetContainerTypeList());

            GoodsType carton = GoodsType.NewGoodsType();
            carton.Name = "carton";
            carton.Length = 0.6f;
            list.Add(carton);
            GoodsType drum = GoodsType.NewGoodsType();
            drum.Name = "carton";
            list.Add(drum);
            // Two items in one list may not share a name. The duplicate "carton" makes drum
            // invalid, and renaming it clears the broken rule.
            Assert.False(drum.IsValid);
            drum.Name = "drum";
            Assert.True(drum.IsValid);
            list = list.Save();

            list = GoodsTypeList.GetGoodsTypeList();
            Assert.Equal(new[] { "carton", "drum" }, list.Select(g => g.Name).OrderBy(n => n));
            // The edit and the removal go to the store in one Save of the list.
            list.Single(g => g.Name == "carton").Description = "boxed";
            list.Remove(list.Single(g => g.Name == "drum"));
            list.Save();

            list = GoodsTypeList.GetGoodsTypeList();
            Assert.Equal("boxed", list.Single().Description);
            // Length was set before the first save and never touched again. Reading 0.6 here shows
            // the edit kept the field.
            Assert.Equal(0.6f, list.Single().Length);
        }

        [Fact]
        public void Container_types_are_added_edited_and_deleted()
        {
            Program.RegisterAndLogIn();
            ContainerTypeList list = ContainerTypeList.GetContainerTypeList();
            ContainerType box = ContainerType.NewContainerType();
            box.Name = "20GP";
            // Chained assignment gives the inner and outer sizes the same value, for example 2.35
            // for both X sizes.
            box.InnerX = box.OutX = 2.35f;
            box.InnerY = box.OutY = 2.39f;
            box.InnerZ = box.OutZ = 5.9f;
            box.Maxload = 28000;
            list.Add(box);
            list = list.Save();

            list = ContainerTypeList.GetContainerTypeList();
            Assert.Equal(5.9f, list.Single().InnerZ);
            list.Single().Name = "20 ft";
            // The saved list is kept, so the rename and the later RemoveAt act on the instance
            // that holds the stored state.
            list = list.Save();
            Assert.Equal("20 ft", ContainerTypeList.GetContainerTypeList().Single().Name);
            list.RemoveAt(0);
            list.Save();
            Assert.Empty(ContainerTypeList.GetContainerTypeList());
        }

        /// <summary>
        /// Builds an unsaved task of the given type with one container type of two boxes. Its inner
        /// sizes are 2.35 by 2.39 by 5.9, and the loading tests compare load blocks against them.
        /// </summary>
        internal static LoadingTask NewTask(TaskType type)
        {
            LoadingTask task = LoadingTask.NewLoadingTask(Guid.NewGuid(), (int)type);
            task.Name = "shipment";
            var box = ContainerType.NewContainerType();
            box.Name = "20GP";
            box.InnerX = box.OutX = 2.35f;
            box.InnerY = box.OutY = 2.39f;
            box.InnerZ = box.OutZ = 5.9f;
            box.Maxload = 28000;
            PackingContainer container = PackingContainer.CreateNewPackingContainer(box, 0);
            container.Quantity = 2;
            task.PackingContainerList.Add(container);
            return task;
        }

        /// <summary>
        /// Builds a free-standing goods line with the given sizes and quantity. The weight is fixed
        /// at 10.
        /// </summary>
        internal static PackingGoods Line(string name, float length, float width, float height, int quantity)
        {
            PackingGoods line = PackingGoods.CreateNewPackingGoods();
            line.Name = name;
            line.Length = length;
            line.Width = width;
            line.Height = height;
            line.Weight = 10;
            line.Quantity = quantity;
            return line;
        }

        [Fact]
        public void A_loading_task_is_created_saved_reopened_edited_and_deleted()
        {
            Program.RegisterAndLogIn();
            GoodsTypeList goodsTypes = GoodsTypeList.GetGoodsTypeList();
            GoodsType carton = GoodsType.NewGoodsType();
            carton.Name = "carton";
            goodsTypes.Add(carton);
            goodsTypes.Save();

            LoadingTask task = NewTask(TaskType.OrderLoading);
            // A new task comes with two loading-control sets, one for stage 0 and one for stage 1.
            Assert.Equal(new[] { 0, 1 }, task.LoadingControls.Select(c => c.LoadStage));
            // A line created from a goods type keeps that type's ID in TypeRef, and the test
            // checks this after reloading.
            task.PackingGoodsList.Add(PackingGoods.CreateNewPackingGoods(carton));
            task.PackingGoodsList.Add(Line("drum", 0.5f, 0.5f, 0.8f, 12));
            task = task.Save();

            task = LoadingTask.GetLoadingTask(task.ID);
            Assert.Equal("shipment", task.Name);
            Assert.Equal(new[] { "carton", "drum" }, task.PackingGoodsList.Select(g => g.Name).OrderBy(n => n));
            Assert.Equal(carton.ID, task.PackingGoodsList.Single(g => g.Name == "carton").TypeRef);
            Assert.Equal(2, task.PackingContainerList.Single().Quantity);
            Assert.Equal(2, task.LoadingControls.Count);

            PackingGoods drum = task.PackingGoodsList.Single(g => g.Name == "drum");
            // Remove moves the item into the list's deleted set and does not drop it.
            // RestoreADeletedItem brings it back, so only carton is deleted by the next Save.
            task.PackingGoodsList.Remove(drum);
            Assert.True(task.PackingGoodsList.ContainsDeleted(drum));
            task.PackingGoodsList.RestoreADeletedItem(drum);
            Assert.False(drum.IsDeleted);
            task.PackingGoodsList.Remove(task.PackingGoodsList.Single(g => g.Name == "carton"));
            task = task.Save();
            Assert.Equal("drum", LoadingTask.GetLoadingTask(task.ID).PackingGoodsList.Single().Name);

            LoadingTask.DeleteLoadingTask(task.ID);
            // After the delete, the existence command finds no task under the ID.
            Assert.False(LoadingTaskExistsCommand.IsExists(task.ID));
        }

        [Fact]
        public void A_saved_task_computes_and_its_packed_units_are_saved_and_read_back()
        {
            Program.RegisterAndLogIn();
            LoadingTask task = NewTask(TaskType.OrderLoading);
            task.PackingGoodsList.Add(Line("carton", 0.6f, 0.4f, 0.3f, 40));
            task.PackingGoodsList.Add(Line("drum", 0.5f, 0.5f, 0.8f, 12));
            task.PackingGoodsList.Add(Line("beam", 20f, 0.3f, 0.3f, 2));
            // The task is saved before the plan is computed, then saved again so the packed units
            // are stored with it.
            task = task.Save();

            task.ComputeLoadPlan();
            task = task.Save();

            task = LoadingTask.GetLoadingTask(task.ID);
            // Counts loaded pieces per goods name as block pieces times the unit's Quantity. For
            // example, a unit with Quantity 2 holding a 20-piece carton block adds 40 to carton.
            var loaded = task.PackedUnits.SelectMany(u => u.LoadBlocks.Select(b => new { b.GoodsName, Count = b.GoodsNumber * u.Quantity }))
                .GroupBy(b => b.GoodsName).ToDictionary(g => g.Key, g => g.Sum(b => b.Count));
            Assert.Equal(40, loaded["carton"]);
            Assert.Equal(12, loaded["drum"]);
            // The 20-long beam is longer than every inner size of the box (2.35, 2.39 and 5.9), so
            // no orientation fits and it must not be loaded.
            Assert.False(loaded.ContainsKey("beam"));
            foreach (PackedUnit unit in task.PackedUnits)
                Assert.All(unit.LoadBlocks, b => Assert.True(b.XEnd <= unit.InnerX + 0.001f && b.YEnd <= unit.InnerY + 0.001f && b.ZEnd <= unit.InnerZ + 0.001f));
            Assert.True(PackedUnitExistsCommand.IsExists(task.PackedUnits[0].ID));
        }
        [Fact]
        public void A_two_stage_task_keeps_its_interim_pallets_with_the_plan()
        {
            Program.RegisterAndLogIn();
            LoadingTask task = NewTask(TaskType.TwoIndependenceStageLoading);
            var pallet = ContainerType.NewContainerType();
            pallet.Name = "pallet";
            pallet.Type = CategoryOfContainer.FlatPallet;
            pallet.OutX = 1.0f;
            pallet.OutY = 0.15f;
            pallet.OutZ = 1.2f;
            pallet.Maxload = 1000;
            pallet.MaxPackHeight = 1.2f;
            pallet.ForkliftWays = 2;
            PackingContainer pallets = PackingContainer.CreateNewPackingContainer(pallet, 1);
            pallets.Quantity = 50;
            task.InterimBoxList.Add(pallets);
            PackingGoods carton = Line("carton", 0.6f, 0.5f, 0.4f, 48);
            // This mode lets the planner put the cartons on the interim pallets defined above, not
            // only straight into the container.
            carton.CaseInterim = InterimCaseMode.AutoSelectPalletOrBox;
            task.PackingGoodsList.Add(carton);

            task.ComputeLoadPlan();
            task = task.Save();

            task = LoadingTask.GetLoadingTask(task.ID);
            Assert.NotEmpty(task.InterimPackedUnits);
            Assert.Equal(task.InterimPackedUnits.Count, task.MergedInterimPackedUnits.Count());
            var nested = task.PackedUnits.SelectMany(u => u.LoadBlocks).Where(b => b.NestPackedUnit != null).ToList();
            Assert.NotEmpty(nested);
            // Blocks that hold a nested unit carry pallets. Pallets times the cartons on each must
            // add up to all 48 cartons, so every carton went through the interim stage.
            Assert.Equal(48, nested.Sum(b => b.NestPackedUnit.GQuantity * b.GoodsNumber));
        }
    }

    /// <summary>
    /// The rules the business objects rest on.
    /// </summary>
    [Collection("data")]
    public class BusinessRuleTests
    {
        [Fact]
        public void A_goods_type_needs_a_name_and_sizes_above_zero()
        {
            Program.RegisterAndLogIn();
            GoodsType goods = GoodsType.NewGoodsType();
            // A new goods type is valid with its default values. Clearing the name breaks a rule,
            // and the IDataErrorInfo indexer then returns a message for that property.
            Assert.True(goods.IsValid);
            goods.Name = string.Empty;
            Assert.False(goods.IsValid);
            Assert.NotEmpty(((System.ComponentModel.IDataErrorInfo)goods)["Name"]);
            goods.Name = "ok";
            // Zero is refused and one is accepted, so the rule requires a value above zero.
            goods.DisplayLength = 0;
            Assert.False(goods.IsValid);
            Assert.NotEmpty(((System.ComponentModel.IDataErrorInfo)goods)["DisplayLength"]);
            goods.DisplayLength = 1;
            Assert.True(goods.IsValid);
        }

        [Fact]
        public void Only_admins_and_power_users_may_add_edit_or_delete_goods_types()
        {
            Program.RegisterAndLogIn();
            GoodsTypeList list = GoodsTypeList.GetGoodsTypeList();
            GoodsType goods = GoodsType.NewGoodsType();
            list.Add(goods);
            // The administrator stores one row so the viewer has something to fetch and edit
            // below.
            list = list.Save();

            NewClientMemberData member = NewClientMemberData.CreateNewClientMemberData();
            member.Username = "viewer-" + Guid.NewGuid().ToString("N");
            member.Password = "viewer1";
            // The member gets no designer flag, so it holds neither the Admin nor the PowerUser
            // role asserted earlier.
            Assert.True(AddClientUserCommand.AddMember(member).Succeeded);
            Program.LogIn(member.Username, "viewer1");

            Assert.Throws<SecurityException>(() => GoodsType.NewGoodsType());
            // Fetching is allowed for this member. Only creating and saving throw
            // SecurityException.
            list = GoodsTypeList.GetGoodsTypeList();
            list[0].Description = "changed";
            Assert.Throws<SecurityException>(() => list.Save());
        }

        [Fact]
        public void A_save_of_a_goods_type_changed_by_someone_else_since_it_was_read_is_refused()
        {
            Program.RegisterAndLogIn();
            GoodsTypeList list = GoodsTypeList.GetGoodsTypeList();
            list.Add(GoodsType.NewGoodsType());
            list.Save();

            GoodsTypeList mine = GoodsTypeList.GetGoodsTypeList();
            // Both lists read the same row with the same last-changed value. The first save
            // changes that value, so the second save no longer matches and is refused.
            GoodsTypeList theirs = GoodsTypeList.GetGoodsTypeList();
            theirs[0].Description = "theirs";
            theirs.Save();
            mine[0].Description = "mine";
            Assert.Throws<ConcurrencyException>(() => mine.Save());
        }

        [Fact]
        public void A_new_member_needs_a_name_and_a_password_of_six_or_more()
        {
            Program.RegisterAndLogIn();
            NewClientMemberData member = NewClientMemberData.CreateNewClientMemberData();
            Assert.False(member.IsValid);
            member.Username = "someone";
            // "short" has five characters, one under the minimum of six. AddMember refuses an
            // invalid member with a ValidationException and does not store it.
            member.Password = "short";
            Assert.False(member.IsValid);
            Assert.Throws<Csla.Rules.ValidationException>(() => AddClientUserCommand.AddMember(member));
            member.Password = "longer";
            Assert.True(member.IsValid);
        }
    }
}
