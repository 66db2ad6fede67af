/*
 * Tests the data-access providers directly, below the business objects. FreshData makes a
 * temporary folder and points DalFactory's two static connection strings at new database files
 * inside it, so each test starts from empty files. Dal<T> fetches a provider from database 0 or 1;
 * the register and user providers are taken from 1. MailSink is a loopback SMTP receiver for one
 * connection: it writes each message it gets to a file and signals the waiting test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LoadMaster.DataAccess;
using Xunit;

namespace LoadMaster.Tests
{
    /// <summary>
    /// Fresh database files for one test, set as the program sets them.
    /// </summary>
    public sealed class FreshData : IDisposable
    {
        public FreshData()
        {
            Folder = Path.Combine(Path.GetTempPath(), "lm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // The connection strings are static on DalFactory, so they stay in force for every
            // later manager until another FreshData replaces them. That is why these tests share
            // the "data" collection.
            DalFactory.BusinessEntityStr = "Data Source=" + Path.Combine(Folder, "business.db") + ";Foreign Keys=True";
            DalFactory.SubcriptionEntityStr = "Data Source=" + Path.Combine(Folder, "subscription.db") + ";Foreign Keys=True";
        }

        public string Folder { get; }

        public void Dispose()
        {
            // An IOException from a file still in use is swallowed, so cleanup never fails a test.
            // The folder may then stay behind.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Database 0 is the default, and the register and user tests pass 1. The manager is
        /// disposed as the method returns, and callers go on using the provider it handed out.
        /// </summary>
        internal static T Dal<T>(int database = 0) where T : class
        {
            using (var manager = DalFactory.GetManager(database))
                return manager.GetProvider<T>();
        }
    }

    /// <summary>
    /// A minimal SMTP receiver on this machine that writes each mail it gets into a folder.
    /// </summary>
    public sealed class MailSink : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly Thread _thread;
        private readonly string _folder;
        /// <summary>
        /// Set once the first message has been written to disk. WaitForMail waits on it, and the
        /// exception filter in Serve checks it.
        /// </summary>
        private readonly ManualResetEventSlim _received = new ManualResetEventSlim();

        public MailSink(int port, string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>
        /// Fails the test if no message has been stored within 20 seconds of the call.
        /// </summary>
        public void WaitForMail() => Assert.True(_received.Wait(TimeSpan.FromSeconds(20)), "no mail arrived");

        private void Serve()
        {
            try
            {
                // Only one client is accepted. After that connection ends the thread finishes, and
                // any later connection goes unanswered.
                using (var client = _listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                using (var reader = new StreamReader(stream))
                using (var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" })
                {
                    // An SMTP client waits for this 220 greeting before it sends its first
                    // command.
                    writer.WriteLine("220 localhost");
                    var mail = new System.Text.StringBuilder();
                    for (string line; (line = reader.ReadLine()) != null;)
                    {
                        if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                        {
                            writer.WriteLine("354 end with .");
                            // Message lines are read up to the lone "." line that ends the DATA
                            // section.
                            for (string data; (data = reader.ReadLine()) != null && data != ".";)
                                mail.AppendLine(data);
                            File.WriteAllText(Path.Combine(_folder, Guid.NewGuid() + ".eml"), mail.ToString());
                            writer.WriteLine("250 queued");
                            // The file is written before the signal, so a waiter released here can
                            // already read it.
                            _received.Set();
                        }
                        else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                        {
                            // Any other command, such as the sender and recipient lines, is
                            // accepted with 250 and also appended. The saved file therefore holds
                            // those lines ahead of the message body.
                            mail.AppendLine(line);
                            writer.WriteLine("250 ok");
                        }
                    }
                }
            }
            catch (Exception) when (!_received.IsSet)
            {
                // The listener was stopped before any mail came.
            }
        }

        public void Dispose()
        {
            // Stopping the listener ends a pending AcceptTcpClient with an exception, which Serve
            // swallows when no mail came. The join waits at most five seconds for the thread.
            _listener.Stop();
            _thread.Join(TimeSpan.FromSeconds(5));
        }
    }

    [Collection("data")]
    public class DataLayerTests
    {
        [Fact]
        public void First_use_creates_and_seeds_the_business_database_and_a_second_start_reuses_it()
        {
            using (var data = new FreshData())
            {
                using (var manager = DalFactory.GetManager())
                {
                    // Opening the first manager on empty files creates the schema and seeds it.
                    // The seeded goods type belongs to Guid.Empty.
                    Assert.True(manager.GetProvider<ISysConfigDal>().HasInitialized());
                    Assert.Equal(8, manager.GetProvider<IContainerTypeDal>().FetchList(Guid.Empty).Count);
                    Assert.Single(manager.GetProvider<IGoodsTypeDal>().FetchAll(Guid.Empty));
                    // The keys the program reads meet the rows the seed wrote.
                    var sysConfig = manager.GetProvider<ISysConfigDal>();
                    // Each of the three keys the program reads must find a seeded row whose JSON
                    // contains the named field.
                    Assert.Contains("ContainerSelectMode", sysConfig.Fetch(SysConfigItemKeys.DefaultLoadingOptions.ToString()).ConfigVal);
                    Assert.Contains("ContainerSelectMode", sysConfig.Fetch(SysConfigItemKeys.DefaultPageC.ToString()).ConfigVal);
                    Assert.Contains("MaxOverhang", sysConfig.Fetch(SysConfigItemKeys.PackConstrain.ToString()).ConfigVal);
                    // The extra row shows whether a second start keeps the data or seeds again.
                    // The count of two below means the row was kept and no second seed row was
                    // added.
                    manager.GetProvider<IGoodsTypeDal>().Insert(new GoodsTypeDto { ID = Guid.NewGuid(), Name = "kept", SubscribeID = Guid.Empty });
                }
                var file = new FileInfo(Path.Combine(data.Folder, "business.db"));
                Assert.True(file.Length > 0);

                using (var manager = DalFactory.GetManager())
                {
                    Assert.Equal(8, manager.GetProvider<IContainerTypeDal>().FetchList(Guid.Empty).Count);
                    Assert.Equal(2, manager.GetProvider<IGoodsTypeDal>().FetchAll(Guid.Empty).Count);
                }
            }
        }

        [Fact]
        public void A_company_registers_signs_in_changes_its_password_and_manages_its_members()
        {
            using (new FreshData())
            {
                List<string> errors;
                var registered = FreshData.Dal<IRegisterDal>(1).RegisterUser(new RegisterDto { Email = "boss@firm.example", Password = "secret1", CompanyName = "Firm", Contact = "Boss" }, out errors);
                Assert.True(registered, string.Join(";", errors));
                // A second registration under the same email fails and fills errors.
                Assert.False(FreshData.Dal<IRegisterDal>(1).RegisterUser(new RegisterDto { Email = "boss@firm.example", Password = "x" }, out errors));
                Assert.NotEmpty(errors);

                var users = FreshData.Dal<IUserDal>(1);
                Assert.Equal(LoginState.Success, users.PasswordSignIn("boss@firm.example", "secret1"));
                // A wrong password and an unknown user both give NameError.
                Assert.Equal(LoginState.NameError, users.PasswordSignIn("boss@firm.example", "wrong"));
                Assert.Equal(LoginState.NameError, users.PasswordSignIn("nobody", "secret1"));
                // The arguments are user, new password, old password. A wrong old password gives 1
                // and leaves the password unchanged, and the right one gives 0.
                Assert.Equal(1, users.ChangePassword("boss@firm.example", "secret2", "wrong"));
                Assert.Equal(0, users.ChangePassword("boss@firm.example", "secret2", "secret1"));
                Assert.Equal(LoginState.Success, users.PasswordSignIn("boss@firm.example", "secret2"));

                Guid company = users.GetSubscribeID("boss@firm.example");
                Assert.NotEqual(Guid.Empty, company);
                Assert.True(users.Add("clerk", "clerk1", new[] { RoleTypes.User.ToString(), RoleTypes.Designer.ToString() }, company, out errors), string.Join(";", errors));
                Assert.Equal(new[] { "boss@firm.example", "clerk" }, users.FetchList(company).Select(u => u.Username).OrderBy(n => n));
                Assert.Contains(RoleTypes.Admin.ToString(), users.Fetch("boss@firm.example").Roles);

                // Update replaces the role set. Clerk had User and Designer, and afterwards holds
                // only User.
                users.Update(new UserDto { Username = "clerk", Roles = new[] { RoleTypes.User.ToString() } });
                Assert.Equal(new[] { RoleTypes.User.ToString() }, users.Fetch("clerk").Roles);
                users.Delete("clerk");
                // Fetch returns null for a user that is gone instead of throwing.
                Assert.Null(users.Fetch("clerk"));
                Assert.Single(users.FetchList(company));
            }
        }

        internal static GoodsTypeDto GoodsType(string name, Guid company)
        {
            return new GoodsTypeDto { ID = Guid.NewGuid(), Name = name, Length = 600, Width = 400, Height = 300, Weight = 10, C0Allow = true, C0MaxLayer = 5, SubscribeID = company };
        }

        [Fact]
        public void Goods_types_are_kept_per_company_and_a_stale_update_is_refused()
        {
            using (new FreshData())
            {
                var dal = FreshData.Dal<IGoodsTypeDal>();
                Guid company = Guid.NewGuid(), other = Guid.NewGuid();
                var carton = GoodsType("carton 1", company);
                dal.Insert(carton);
                dal.Insert(GoodsType("carton 2", company));
                dal.Insert(GoodsType("drum", company));
                dal.Insert(GoodsType("carton 3", other));
                // Insert writes the row's change stamp back into the DTO, and the concurrency
                // check below compares against it.
                Assert.NotNull(carton.LastChanged);

                Assert.Equal(600f, dal.Fetch(carton.ID).Length);
                Assert.Equal(3, dal.GetTotalCount(null, company));
                // The name filter matches "carton 1" and "carton 2". "carton 3" belongs to the
                // other company and is not counted.
                Assert.Equal(2, dal.GetTotalCount("carton", company));
                // With the last two arguments both 1, one row comes back out of the two that match
                // the filter.
                Assert.Single(dal.Fetch(company, "carton", 1, 1));
                Assert.True(dal.Exists("drum", company));
                Assert.False(dal.Exists("drum", other));
                // Passing a row's own ID with its own name gives false, so the duplicate check
                // leaves that row out.
                Assert.False(dal.Exists("carton 1", carton.ID, company));

                var stale = dal.Fetch(carton.ID);
                carton.Name = "box 1";
                dal.Update(carton);
                Assert.Equal("box 1", dal.Fetch(carton.ID).Name);
                // The update changed the stored stamp, so the copy read before it now holds an old
                // one, and updating from that copy throws ConcurrencyException.
                Assert.False(stale.LastChanged.Matches(carton.LastChanged));
                stale.Name = "late";
                Assert.Throws<ConcurrencyException>(() => dal.Update(stale));

                dal.Delete(carton.ID);
                Assert.Equal(2, dal.GetTotalCount(null, company));
            }
        }

        [Fact]
        public void A_task_is_stored_with_its_lines_options_and_packed_units_and_deleted_with_them()
        {
            using (new FreshData())
            using (var manager = DalFactory.GetManager())
            {
                Guid company = Guid.NewGuid();
                var container = new ContainerTypeDto { Id = Guid.NewGuid(), Name = "box", OutX = 2350, OutY = 2390, OutZ = 5900, Maxload = 20000, SubscribeID = company };
                manager.GetProvider<IContainerTypeDal>().Insert(container);
                Assert.Equal(5900f, manager.GetProvider<IContainerTypeDal>().Fetch("box", company).OutZ);

                var task = new LoadingTaskDto { ID = Guid.NewGuid(), Name = "shipment", CreateBy = "boss", CreateTime = DateTime.Now, ShippingDate = DateTime.Today, SubscribeID = company };
                manager.GetProvider<ILoadingTaskDal>().Insert(task);
                var line = new PackingGoodsDto { TaskRef = task.ID, ID = Guid.NewGuid(), GoodsName = "carton", Quantity = 40, Length = 600, Width = 400, Height = 300 };
                manager.GetProvider<IPackingGoodsDal>().Insert(line);
                manager.GetProvider<IPackingContainerDal>().Insert(new PackingContainerDto { TaskRef = task.ID, ID = Guid.NewGuid(), ContainerName = "box", Quantity = 3, LoadStage = 0 });
                // One options row is stored per stage. Stage 0 gets mode 1 and stage 1 gets mode
                // 2.
                foreach (int stage in new[] { 0, 1 })
                    manager.GetProvider<ILoadingOptionsDal>().Insert(new LoadingOptionsDto { TaskRef = task.ID, ID = Guid.NewGuid(), LoadStage = stage, ContainerSelectMode = stage + 1 });
                var unit = new PackedUnitDto { TaskRef = task.ID, ID = Guid.NewGuid(), Name = "box 1", Quantity = 1, LoadStage = 0 };
                manager.GetProvider<IPackedUnitDal>().Insert(unit);
                var block = new LoadBlockDto { BoxRef = unit.ID, ID = Guid.NewGuid(), BlockNo = 1, XNum = 2, YNum = 3, ZNum = 4, PackingGoodsID = line.ID };
                manager.GetProvider<ILoadBlockDal>().Insert(block);

                Assert.Equal("shipment", manager.GetProvider<ILoadingTaskDal>().FetchTask(task.ID).Name);
                Assert.Equal(40, manager.GetProvider<IPackingGoodsDal>().Fetch(task.ID).Single().Quantity);
                Assert.Equal(3, manager.GetProvider<IPackingContainerDal>().Fetch(task.ID, 0).Single().Quantity);
                Assert.Equal(new[] { 0, 1 }, manager.GetProvider<ILoadingOptionsDal>().FetchList(task.ID).Select(o => o.LoadStage));
                // The block holds 2 × 3 × 4 = 24 pieces.
                Assert.Equal(24, manager.GetProvider<ILoadBlockDal>().Fetch(unit.ID).Sum(b => b.XNum * b.YNum * b.ZNum));
                Assert.Equal(task.ID, manager.GetProvider<IPackedUnitDal>().Fetch(unit.ID).TaskRef);

                task.Name = "shipment 2";
                manager.GetProvider<ILoadingTaskDal>().Update(task);
                line.Quantity = 30;
                manager.GetProvider<IPackingGoodsDal>().Update(line);
                Assert.Equal("shipment 2", manager.GetProvider<ILoadingTaskDal>().FetchTask(task.ID).Name);
                Assert.Equal(30, manager.GetProvider<IPackingGoodsDal>().Fetch(task.ID).Single().Quantity);

                // Deleting the task removes its lines, containers, options, packed units and their
                // blocks. The checks below find none of them.
                manager.GetProvider<ILoadingTaskDal>().Delete(task.ID);
                Assert.False(manager.GetProvider<ILoadingTaskDal>().Exists(task.ID));
                Assert.Empty(manager.GetProvider<IPackingGoodsDal>().Fetch(task.ID));
                Assert.Empty(manager.GetProvider<IPackingContainerDal>().Fetch(task.ID));
                Assert.Empty(manager.GetProvider<ILoadingOptionsDal>().FetchList(task.ID));
                Assert.False(manager.GetProvider<IPackedUnitDal>().Exists(unit.ID));
                Assert.Empty(manager.GetProvider<ILoadBlockDal>().Fetch(unit.ID));
                // A block that cannot be stored (its unit is gone) is reported, not dropped.
                Assert.ThrowsAny<Exception>(() => manager.GetProvider<ILoadBlockDal>().Insert(block));
            }
        }

        [Fact]
        public void System_settings_are_inserted_read_by_key_updated_and_deleted()
        {
            using (new FreshData())
            {
                var dal = FreshData.Dal<ISysConfigDal>();
                // The value is stored as JSON text, with the assembly-qualified type name kept
                // beside it.
                var setting = new SysConfigDto { ConfigKey = "Units", ConfigVal = "\"mm\"", DataType = typeof(string).AssemblyQualifiedName };
                dal.Insert(setting);
                // Insert writes the new ID back into the DTO. The update and the delete below use
                // that ID.
                Assert.True(setting.ID > 0);
                Assert.Equal("\"mm\"", dal.Fetch("Units").ConfigVal);
                setting.ConfigVal = "\"cm\"";
                dal.Update(setting);
                Assert.Equal("\"cm\"", dal.Fetch("Units").ConfigVal);
                dal.Delete(setting.ID);
                // Fetching a missing key throws DataNotFoundException instead of returning null.
                Assert.Throws<DataNotFoundException>(() => dal.Fetch("Units"));
            }
        }

        [Fact]
        public void Mail_to_the_vendor_goes_out_through_the_configured_smtp_settings()
        {
            string pickup = Path.Combine(Path.GetTempPath(), "lm-mail-" + Guid.NewGuid().ToString("N"));
            // Inform must send through port 2525 on this machine for the sink to receive the
            // message.
            using (var sink = new MailSink(2525, pickup))
            {
                FreshData.Dal<IInformVendorDal>().Inform(Guid.Empty, "boss", "Planner question", "Pallets overhang");
                sink.WaitForMail();
            }

            // The sink is disposed by this point, so its one connection is over and exactly one
            // file is expected.
            var mail = File.ReadAllText(Directory.GetFiles(pickup).Single());
            Assert.Contains("vendor@mail.example", mail);
            Assert.Contains("Planner question", mail);
            // The sender name and the body text appear joined by "<>".
            Assert.Contains("boss<>Pallets overhang", mail);
        }
    }
}
