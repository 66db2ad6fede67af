/*
 * Copies packing data from a database file into the application's business objects. The
 * constructor runs the bootstrapper and keeps the file path. ImportAll then fills a DataSet with
 * nine tables through OleDb and renames incoming goods-type, container-type and loading-task names
 * that collide with stored ones. It then imports in a fixed order: goods types, case relations,
 * root packed units, container types, and finally loading tasks together with their child goods,
 * containers, controls, packed units and load blocks. Reference lists are saved back into
 * ReferenceDataCache, while packed units and tasks are saved one at a time, skipping IDs that
 * already exist.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Linq;

using Bootstrap;
using LoadMaster.BusinessObject;
using LoadMaster.DataAccess;
using LoadMaster.Localization;
using StringTable = ColumnKeys.StringTable;

namespace LoadMasterDataImport
{
    /// <summary>
    /// Single-use importer bound to one file path; every import step reads from the DataSet that
    /// ImportAll builds and passes down, not from fields.
    /// </summary>
    class DataImporter
    {
        /// <summary>
        /// Appended unchanged to the StringTable connection-string prefix in LoadTables, so it must
        /// be a form the OleDb provider accepts.
        /// </summary>
        private string filePath;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataImporter(string path)
        {
            // Runs before the path is stored, so bootstrapping is done for any instance before
            // ImportAll can touch the caches or data-access commands.
            Bootstrap2.Bootstrapper.Initialize();
            filePath = path;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ImportAll()
        {
            // One DataSet holds every source table for the whole run; each later step finds its
            // table by the same StringTable key used when filling it.
            DataSet dataSet = new DataSet();
            LoadTables(dataSet);

            // Must run before any import step, because the imports copy column 1 of these rows as
            // the object name and would otherwise carry the colliding names.
            MakeNamesUnique(dataSet);

            // Goods types go first because ImportPackingGoods, reached from ImportLoadingTasks,
            // looks types up in ReferenceDataCache with Single and would throw if a referenced
            // type were not yet there.
            ImportGoodsTypes(dataSet);

            ImportCaseRelations(dataSet);

            ImportRootPackedUnits(dataSet);

            ImportContainerTypes(dataSet);

            // Runs last, after both reference lists are saved into the cache, so tasks are built
            // against the updated lists.
            ImportLoadingTasks(dataSet);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportCaseRelations(DataSet dataSet)
        {
            // Column 0 is read as the upper case and column 1 as the case beneath it; both must
            // hold Guid values, since the direct cast throws on DBNull or any other type.
            foreach (DataRow dr in dataSet.Tables[StringTable.GetString(9110)].Rows)
            {
                // No existence check is made, so each row in the table produces and saves one new
                // relation per run.
                CaseRelation CaseRelation = CaseRelation.CreateNewCaseRelation();
                CaseRelation.UpCaseRef = ((Guid)dr[0]);
                CaseRelation.UnderCaseRef = ((Guid)dr[1]);
                CaseRelation.Save();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportRootPackedUnits(DataSet dataSet)
        {
            // The same packed-unit table also feeds ImportPackedUnits; this pass only picks rows
            // whose parent column (key 9162) holds Guid.Empty.
            foreach (DataRow dr in dataSet.Tables[StringTable.GetString(9138)].Rows)
            {
                // A row is skipped if its parent is set or a unit with its ID already exists, so
                // re-running the import does not create duplicate root units.
                if (((Guid)dr[StringTable.GetString(9162)]).Equals(Guid.Empty) && (!PackedUnitExistsCommand.IsExists((Guid)dr[StringTable.GetString(9180)])))
                {
                    // The row's own ID becomes the unit's ID, which is also the key its load
                    // blocks are matched on further down.
                    PackedUnit PackedUnit = PackedUnit.NewRootPackedUnit((Guid)dr[StringTable.GetString(9180)]);

                    PackedUnit.Name = (string)dr[StringTable.GetString(426)];
                    PackedUnit.Description = (string)dr[StringTable.GetString(1036)];
                    PackedUnit.LoadStage = (int)dr[StringTable.GetString(9188)];
                    PackedUnit.Quantity = (int)dr[StringTable.GetString(510)];
                    PackedUnit.SequenceNumber = (int)dr[StringTable.GetString(9210)];
                    // Only the three outer dimensions are checked for DBNull; a null there leaves
                    // the property at whatever the new unit holds. Every other column is unboxed
                    // directly and must be non-null and of exactly the cast type.
                    if (!Convert.IsDBNull(dr[StringTable.GetString(9242)]))
                    {
                        PackedUnit.OutX = (float)dr[StringTable.GetString(9242)];
                    }

                    if (!Convert.IsDBNull(dr[StringTable.GetString(9254)]))
                    {
                        PackedUnit.OutY = (float)dr[StringTable.GetString(9254)];
                    }

                    if (!Convert.IsDBNull(dr[StringTable.GetString(9266)]))
                    {
                        PackedUnit.OutZ = (float)dr[StringTable.GetString(9266)];
                    }
                    PackedUnit.ContainerName = (string)dr[StringTable.GetString(9278)];
                    PackedUnit.CType = (int)dr[StringTable.GetString(1916)];
                    PackedUnit.ContainerOutX = (float)dr[StringTable.GetString(9308)];
                    PackedUnit.ContainerOutY = (float)dr[StringTable.GetString(9338)];
                    PackedUnit.ContainerOutZ = (float)dr[StringTable.GetString(9368)];
                    PackedUnit.ContainerWeight = (float)dr[StringTable.GetString(9398)];
                    PackedUnit.Maxload = (float)dr[StringTable.GetString(9432)];
                    PackedUnit.InnerX = (float)dr[StringTable.GetString(9450)];
                    PackedUnit.InnerY = (float)dr[StringTable.GetString(9466)];
                    PackedUnit.InnerZ = (float)dr[StringTable.GetString(9482)];
                    PackedUnit.ExtendX = (float)dr[StringTable.GetString(9498)];
                    PackedUnit.ExtendZ = (float)dr[StringTable.GetString(9524)];
                    PackedUnit.MaxPackHeight = (float)dr[StringTable.GetString(9550)];
                    PackedUnit.ForkliftWays = (int)dr[StringTable.GetString(9580)];
                    PackedUnit.CornerX = (float)dr[StringTable.GetString(9608)];
                    PackedUnit.CornerY = (float)dr[StringTable.GetString(9626)];
                    PackedUnit.CornerZ = (float)dr[StringTable.GetString(9644)];
                    PackedUnit.DoorX = (float)dr[StringTable.GetString(9662)];
                    PackedUnit.DoorY = (float)dr[StringTable.GetString(9676)];
                    PackedUnit.HathZ = (float)dr[StringTable.GetString(9690)];
                    PackedUnit.HathY = (float)dr[StringTable.GetString(9704)];

                    // Load blocks are attached to the unit before rules are checked and before
                    // Save, so they are part of the object that gets saved.
                    ImportLoadBlocks(PackedUnit.LoadBlocks, dataSet, (Guid)dr[StringTable.GetString(9180)]);

                    ((Csla.Core.ICheckRules)(PackedUnit)).ResumeRuleChecking();
                    ((Csla.Core.ICheckRules)(PackedUnit)).CheckRules();

                    // Each root unit is saved on its own, unlike goods and container types, which
                    // are saved as a whole list.
                    PackedUnit.Save();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportGoodsTypes(DataSet dataSet)
        {
            // Works on the cached list itself; new goods types are added to it and only written
            // when the whole list is saved at the end.
            GoodsTypeList GoodsTypeList = ReferenceDataCache.GetGoodsTypeList();
            // Turned off during the bulk adds so no change notification fires per item; it is
            // switched back on before Save.
            GoodsTypeList.RaiseListChangedEvents = false;

            foreach (DataRow dr in dataSet.Tables[StringTable.GetString(9718)].Rows)
            {
                Guid gId = (Guid)dr[0];

                // SingleOrDefault throws if the list already holds two entries with this ID; a
                // null result means the type is new.
                GoodsType GoodsType = GoodsTypeList.SingleOrDefault(r => r.ID == gId);

                // Existing goods types are left untouched. Only IDs not yet in the list are
                // created, so their fields are never updated from the file.
                if (GoodsType == null)
                {
                    GoodsType = GoodsType.NewGoodsType(gId);
                    GoodsTypeList.Add(GoodsType);
                    ((Csla.Core.ICheckRules)(GoodsType)).SuppressRuleChecking();
                    // Columns are read by position through the Get helpers, so DBNull becomes an
                    // empty string, 1, 1.0 or true rather than an exception.
                    GoodsType.Name = GetString(dr[1]);
                    GoodsType.Description = GetString(dr[2]);
                    GoodsType.Length = GetFloat(dr[4]);
                    GoodsType.Width = GetFloat(dr[5]);
                    GoodsType.Height = GetFloat(dr[6]);
                    GoodsType.Weight = GetFloat(dr[7]);
                    GoodsType.Color = GetInt(dr[8]);
                    // The bearing level is clamped to at most 255; for example a stored 300
                    // becomes 255, while 40 stays 40.
                    GoodsType.BearingLevel = Math.Min(255, GetInt(dr[9]));
                    GoodsType.InnerNumber = GetInt(dr[11]);

                    // Six constraint groups of four consecutive columns start at column 12: i = 0
                    // reads 12 to 15 and i = 5 reads 32 to 35, which is why NetWeight follows at
                    // column 36.
                    for (int i = 0; i < 6; i++)
                    {
                        GoodsType.PackConstrains[i].Allow = GetBool(dr[12 + i * 4]);
                        GoodsType.PackConstrains[i].Support = GetBool(dr[13 + i * 4]);
                        GoodsType.PackConstrains[i].MaxLayer = GetInt(dr[14 + i * 4]);
                        GoodsType.PackConstrains[i].MaxOverhang = GetFloat(dr[15 + i * 4]);
                    }


                    // Placed after the loop because column 36 is the first one past the last
                    // constraint group.
                    GoodsType.NetWeight = GetFloat(dr[36]);

                    ((Csla.Core.ICheckRules)(GoodsType)).ResumeRuleChecking();
                    ((Csla.Core.ICheckRules)(GoodsType)).CheckRules();
                }
            }

            GoodsTypeList.RaiseListChangedEvents = true;
            // Save returns the saved list, and that result, not the local variable, is written
            // back into the cache for later lookups.
            ReferenceDataCache.SetGoodsTypeList(GoodsTypeList.Save());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportContainerTypes(DataSet dataSet)
        {
            // Follows the same pattern as ImportGoodsTypes: new entries are added to the cached
            // list, existing IDs are skipped, and the list is saved once.
            ContainerTypeList ContainerTypeList = ReferenceDataCache.GetContainerTypeList();
            ContainerTypeList.RaiseListChangedEvents = false;

            foreach (DataRow dr in dataSet.Tables[StringTable.GetString(9740)].Rows)
            {
                Guid gId = (Guid)dr[0];

                // The lookup throws if the list already holds duplicate IDs. A null result marks a
                // new container type to be created as a child of the list.
                ContainerType ContainerType = ContainerTypeList.SingleOrDefault(r => r.ID.Equals(gId));

                if (ContainerType == null)
                {
                    ContainerType = ContainerType.CreateNewChildContainerType(gId);
                    ContainerTypeList.Add(ContainerType);
                    ((Csla.Core.ICheckRules)(ContainerType)).SuppressRuleChecking();
                    ContainerType.Name = GetString(dr[1]);
                    ContainerType.Description = GetString(dr[2]);
                    // The integer in column 3 is cast straight to the enum with no range check, so
                    // any number is accepted as a category value.
                    ContainerType.Type = (CategoryOfContainer)GetInt(dr[3]);
                    ContainerType.OutX = GetFloat(dr[4]);
                    ContainerType.OutY = GetFloat(dr[5]);
                    ContainerType.OutZ = GetFloat(dr[6]);
                    ContainerType.Weight = GetFloat(dr[7]);
                    ContainerType.Maxload = GetFloat(dr[8]);
                    ContainerType.InnerX = GetFloat(dr[9]);
                    ContainerType.InnerY = GetFloat(dr[10]);
                    ContainerType.InnerZ = GetFloat(dr[11]);
                    ContainerType.ExtendSizeZwize = GetFloat(dr[12]);
                    ContainerType.ExtendSizeXwize = GetFloat(dr[13]);
                    ContainerType.MaxPackHeight = GetFloat(dr[14]);
                    ContainerType.CornerX = GetFloat(dr[15]);
                    ContainerType.CornerY = GetFloat(dr[16]);
                    ContainerType.CornerZ = GetFloat(dr[17]);
                    ContainerType.DoorY = GetFloat(dr[18]);
                    ContainerType.DoorX = GetFloat(dr[19]);
                    // Columns 20 and 21 are not read; the hatch values come from columns 22 and
                    // 23.
                    ContainerType.HathpaceLength = GetFloat(dr[22]);
                    ContainerType.HathpaceHeight = GetFloat(dr[23]);

                    ((Csla.Core.ICheckRules)(ContainerType)).ResumeRuleChecking();
                    ((Csla.Core.ICheckRules)(ContainerType)).CheckRules();
                }
            }

            ContainerTypeList.RaiseListChangedEvents = true;
            // The list saved here is fetched again from ReferenceDataCache, and the result of Save
            // replaces the cached list.
            ReferenceDataCache.SetContainerTypeList(ReferenceDataCache.GetContainerTypeList().Save());
        }

        /// <summary>
        /// Turns a database null into an empty string. Any other value goes through
        /// Convert.ToString.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetString(object value)
        {
            if (Convert.IsDBNull(value)) return string.Empty;
            return Convert.ToString(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private float GetFloat(object value)
        {
            float ret = 1;
            if (!Convert.IsDBNull(value)) ret = Convert.ToSingle(value);
            return ret;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetBool(object value)
        {
            bool ret = true;
            if (!Convert.IsDBNull(value)) ret = (Convert.ToInt32(value) == 1);
            return ret;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetInt(object value)
        {
            int ret = 1;
            if (!Convert.IsDBNull(value)) ret = Convert.ToInt32(value);
            return ret;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MakeNamesUnique(DataSet dataSet)
        {
            // Seeded with the names already stored, so incoming names are checked against both the
            // stored names and the names already accepted from this file.
            List<String> l = ReferenceDataCache.GetGoodsTypeList().Select(r => r.Name).ToList();

            #region GoodsType
            foreach (DataRow dr in dataSet.Tables[StringTable.GetString(9718)].Rows)
            {
                String name = Convert.ToString(dr[1]);
                // The suffix is appended again on each further clash. For example, if "A" and "A"
                // plus the suffix both exist, the row becomes "A" followed by the suffix twice.
                while (l.Contains(name))
                {
                    name += StringTable.GetString(9770);
                }
                dr[1] = name;
                // Adding the accepted name means two identical names inside the same file also end
                // up different.
                l.Add(name);
            }
            #endregion
            #region ContainerType

            // Container names are only compared with other container names, so a container may
            // share a name with a goods type.
            l = ReferenceDataCache.GetContainerTypeList().Select(r => r.Name).ToList();

            foreach (DataRow dr in dataSet.Tables[StringTable.GetString(9740)].Rows)
            {
                String name = Convert.ToString(dr[1]);
                while (l.Contains(name))
                {
                    name += StringTable.GetString(9770);
                }
                dr[1] = name;
                l.Add(name);
            }
            #endregion


            // Task names are checked against the full stored task list fetched here, not against a
            // cache.
            l = LoadingTaskList.GetLoadingTaskList().Select(r => r.Name).ToList();
            foreach (DataRow dr in dataSet.Tables[StringTable.GetString(9792)].Rows)
            {
                String name = Convert.ToString(dr[1]);
                while (l.Contains(name))
                {
                    name += StringTable.GetString(9770);
                }
                dr[1] = name;
                l.Add(name);
            }
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadTables(DataSet dataSet)
        {
            // The connection string is the StringTable prefix followed by the file path; the
            // connection is never opened explicitly, because DataAdapter.Fill opens and closes it
            // when it is closed.
            OleDbConnection connection = new OleDbConnection(StringTable.GetString(9804) + filePath);
            OleDbDataAdapter adapter = new OleDbDataAdapter();
            OleDbCommand cmd = connection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // One command and one adapter are reused; only the text changes, built from the
            // StringTable format with the table name as its single argument.
            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(9718));
            adapter.SelectCommand = cmd;
            // Each Fill names its DataTable with the same key that was put into the query, and the
            // import methods look tables up by that key.
            adapter.Fill(dataSet, StringTable.GetString(9718));

            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(9740));
            // Each Fill runs the command text set just before it, so a query line and its Fill
            // must stay together as a pair.
            adapter.Fill(dataSet, StringTable.GetString(9740));


            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(9110));
            adapter.Fill(dataSet, StringTable.GetString(9110));

            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(9792));
            adapter.Fill(dataSet, StringTable.GetString(9792));

            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(9964));
            adapter.Fill(dataSet, StringTable.GetString(9964));

            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(9992));
            adapter.Fill(dataSet, StringTable.GetString(9992));

            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(10028));
            adapter.Fill(dataSet, StringTable.GetString(10028));


            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(9138));
            // The packed-unit table is loaded once and read both for root units and, through a
            // filter, for units belonging to each task.
            adapter.Fill(dataSet, StringTable.GetString(9138));

            cmd.CommandText = string.Format(StringTable.GetString(9926), StringTable.GetString(10054));
            // The load-block table is last; blocks are matched to packed units by ID only at
            // import time.
            adapter.Fill(dataSet, StringTable.GetString(10054));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportLoadingTasks(DataSet dataSet)
        {
            foreach (DataRow dr in dataSet.Tables[StringTable.GetString(9792)].Rows)
            {
                Guid taskId = (Guid)dr[StringTable.GetString(9180)];

                // Tasks whose ID already exists are skipped entirely, so re-running the import
                // leaves them unchanged.
                if (!LoadingTaskExistsCommand.IsExists(taskId))
                {
                    // The type is passed into the factory and also decides further down whether
                    // interim lists are filled.
                    int type = Convert.ToInt32(dr[StringTable.GetString(2278)]);
                    LoadingTask task = LoadingTask.NewLoadingTask(taskId, type);


                    ((Csla.Core.ICheckRules)(task)).SuppressRuleChecking();

                    task.Name = (string)dr[StringTable.GetString(426)];
                    task.Description = (string)dr[StringTable.GetString(1036)];
                    task.DeparturePoint = (string)dr[StringTable.GetString(10080)];
                    task.Destination = (string)dr[StringTable.GetString(10092)];
                    // Convert.ToDateTime throws on DBNull, so every task row must carry a shipping
                    // date.
                    task.ShippingDate = Convert.ToDateTime(dr[StringTable.GetString(10100)]);
                    Guid taskRef = (Guid)dr[StringTable.GetString(9180)];
                    // All four child imports receive the task's ID, which each one uses in its row
                    // filter; the final argument 0 selects stage-0 rows for containers and packed
                    // units.
                    ImportPackingGoods(task.PackingGoodsList, dataSet, taskRef);
                    ImportPackingContainers(task.PackingContainerList, dataSet, taskRef, 0);
                    ImportLoadingControl(task.LoadingControls, dataSet, taskRef);
                    ImportPackedUnits(task.PackedUnits, dataSet, taskRef, 0);

                    // Only task types other than 0, 2, 3 and 5 get the stage-1 interim boxes and
                    // interim packed units; for example type 1 or 4 imports both extra lists.
                    if (type != 2
                        && type != 0
                        && type != 3
                        && type != 5)
                    {
                        ImportPackingContainers(task.InterimBoxList, dataSet, taskRef, 1);
                        ImportPackedUnits(task.InterimPackedUnits, dataSet, taskRef, 1);
                    }

                    ((Csla.Core.ICheckRules)(task)).ResumeRuleChecking();
                    ((Csla.Core.ICheckRules)(task)).CheckRules();
                    // The return value of Save replaces the local reference; it is not used again
                    // inside the loop.
                    task = task.Save();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportPackingGoods(PackingGoodsList goodsList, 
            DataSet dataSet, Guid parentId)
        {
            // Selects the rows whose parent column matches the task ID through a DataTable filter
            // built from the StringTable format; the row order follows DataTable.Select.
            DataRow[] drv = dataSet.Tables[StringTable.GetString(9964)].Select(string.Format(StringTable.GetString(10128), parentId));
            foreach (DataRow dr in drv)
            {
                // Each row's own ID is kept as the goods item's ID.
                PackingGoods PackingGoods = PackingGoods.CreateNewPackingGoods((Guid)dr[StringTable.GetString(9180)]);



                ((Csla.Core.ICheckRules)(PackingGoods)).SuppressRuleChecking();
                PackingGoods.Name = (string)dr[StringTable.GetString(10162)];
                PackingGoods.Description = (string)dr[StringTable.GetString(1036)];
                PackingGoods.Quantity = (int)dr[StringTable.GetString(510)];
                PackingGoods.Sequence = (int)dr[StringTable.GetString(10184)];
                PackingGoods.Cost = (float)dr[StringTable.GetString(10198)];
                // The source holds a bool, which is stored as 1 for true and 0 for false.
                PackingGoods.Priority = ((bool)dr[StringTable.GetString(10210)]) ? 1 : 0;
                PackingGoods.SuiteName = (string)dr[StringTable.GetString(10232)];
                PackingGoods.QuantityInSuite = (int)dr[StringTable.GetString(10254)];
                PackingGoods.GroupName = (string)dr[StringTable.GetString(10288)];
                PackingGoods.CaseInterim = (InterimCaseMode)(int)dr[StringTable.GetString(10310)];
                // PointPalletOrBox is rewritten to PointPackageType, so both modes then take the
                // goods-type lookup below.
                if (PackingGoods.CaseInterim == InterimCaseMode.PointPalletOrBox) PackingGoods.CaseInterim = InterimCaseMode.PointPackageType;
                if (PackingGoods.CaseInterim == InterimCaseMode.PointPackageType)
                {
                    Guid typeRef = (Guid)dr[StringTable.GetString(10338)];
                    // Single throws unless exactly one cached goods type has this ID, which
                    // depends on ImportGoodsTypes having run first. Only the type's name is copied
                    // into UpcaseName.
                    GoodsType ge = ReferenceDataCache.GetGoodsTypeList().Single(c => c.ID.Equals(typeRef));
                    PackingGoods.UpcaseName = ge.Name;
                }
                PackingGoods.RemainderDeal = (RemanderDealManner)(int)dr[StringTable.GetString(10368)];
                PackingGoods.Shape = (int)dr[StringTable.GetString(10398)];
                PackingGoods.Length = (float)dr[StringTable.GetString(10412)];
                PackingGoods.Width = (float)dr[StringTable.GetString(10428)];
                PackingGoods.Height = (float)dr[StringTable.GetString(10442)];
                PackingGoods.Weight = (float)dr[StringTable.GetString(10458)];
                PackingGoods.GColor = (int)dr[StringTable.GetString(10474)];
                PackingGoods.BearingLevel = (int)dr[StringTable.GetString(10488)];
                PackingGoods.InnerNumber = (int)dr[StringTable.GetString(8894)];
                PackingGoods.NetWeight = (float)dr[StringTable.GetString(10524)];
                // BottomOnly is read only when the table has that column, so files without it
                // still import and the property keeps its default.
                if (dataSet.Tables[StringTable.GetString(9964)].Columns.Contains(StringTable.GetString(8920)))
                    PackingGoods.BottomOnly = (bool)dr[StringTable.GetString(8920)];
                PackingGoods.TypeRef = (Guid)dr[StringTable.GetString(10546)];
                // Six constraints are read from columns whose names come from the StringTable
                // formats filled with the index, giving one set of four names each for i = 0
                // through 5.
                for (int i = 0; i < 6; i++)
                {
                    PackConstrain PackConstrain = PackingGoods.PackConstrains[i];
                    PackConstrain.Allow = (bool)dr[string.Format(StringTable.GetString(10564), i)];
                    PackConstrain.Support = (bool)dr[string.Format(StringTable.GetString(10584), i)];
                    PackConstrain.MaxLayer = (int)dr[string.Format(StringTable.GetString(10608), i)];
                    PackConstrain.MaxOverhang = (float)dr[string.Format(StringTable.GetString(10634), i)];
                }

                ((Csla.Core.ICheckRules)(PackingGoods)).ResumeRuleChecking();
                ((Csla.Core.ICheckRules)(PackingGoods)).CheckRules();

                // Items are added to the task's list after rules are checked, and are saved later
                // together with the task.
                goodsList.Add(PackingGoods);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportPackingContainers(PackingContainerList containers, 
            DataSet dataSet, Guid parentId, int stage)
        {
            // The filter takes both the task ID and the stage, so the same table serves the
            // stage-0 container list and the stage-1 interim box list.
            DataRow[] drv = dataSet.Tables[StringTable.GetString(9992)].Select(string.Format(StringTable.GetString(10678), parentId, stage));
            foreach (DataRow dr in drv)
            {
                PackingContainer PackingContainer = PackingContainer.CreateNewPackingContainer((Guid)dr[StringTable.GetString(9180)]);

                ((Csla.Core.ICheckRules)(PackingContainer)).SuppressRuleChecking();
                PackingContainer.Name = (string)dr[StringTable.GetString(9278)];
                PackingContainer.Description = (string)dr[StringTable.GetString(1036)];
                PackingContainer.XSave = (float)dr[StringTable.GetString(10752)];
                PackingContainer.YSave = (float)dr[StringTable.GetString(10766)];
                PackingContainer.ZSave = (float)dr[StringTable.GetString(10780)];
                PackingContainer.Cost = (float)dr[StringTable.GetString(10198)];
                PackingContainer.LoadStage = (int)dr[StringTable.GetString(9188)];
                // The stored integer is cast to the enum with no range check.
                PackingContainer.Type = (CategoryOfContainer)(int)dr[StringTable.GetString(1916)];
                PackingContainer.OutX = (float)dr[StringTable.GetString(9242)];
                PackingContainer.OutY = (float)dr[StringTable.GetString(9254)];
                PackingContainer.OutZ = (float)dr[StringTable.GetString(9266)];
                PackingContainer.Weight = (float)dr[StringTable.GetString(10458)];
                PackingContainer.Maxload = (float)dr[StringTable.GetString(9432)];
                PackingContainer.InnerX = (float)dr[StringTable.GetString(9450)];
                PackingContainer.InnerY = (float)dr[StringTable.GetString(9466)];
                PackingContainer.InnerZ = (float)dr[StringTable.GetString(9482)];
                PackingContainer.ExtendSizeXwize = (float)dr[StringTable.GetString(9498)];
                PackingContainer.ExtendSizeZwize = (float)dr[StringTable.GetString(9524)];
                PackingContainer.MaxPackHeight = (float)dr[StringTable.GetString(9550)];
                PackingContainer.ForkliftWays = (int)dr[StringTable.GetString(9580)];
                // The corner columns use different keys from those read in the packed-unit
                // imports, although door and hatch values share keys with them.
                PackingContainer.CornerX = (float)dr[StringTable.GetString(10794)];
                PackingContainer.CornerY = (float)dr[StringTable.GetString(10832)];
                PackingContainer.CornerZ = (float)dr[StringTable.GetString(10870)];
                PackingContainer.DoorX = (float)dr[StringTable.GetString(9662)];
                PackingContainer.DoorY = (float)dr[StringTable.GetString(9676)];
                PackingContainer.HathpaceHeight = (float)dr[StringTable.GetString(9704)];
                PackingContainer.HathpaceLength = (float)dr[StringTable.GetString(9690)];

                ((Csla.Core.ICheckRules)(PackingContainer)).ResumeRuleChecking();
                ((Csla.Core.ICheckRules)(PackingContainer)).CheckRules();

                containers.Add(PackingContainer);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportLoadingControl(LoadingControlList controls, 
            DataSet dataSet, Guid parentId)
        {
            // Reads the control row for the task; only the first match is used, and when there is
            // none the task's control keeps its defaults.
            DataRow[] drv = dataSet.Tables[StringTable.GetString(10028)].Select(string.Format(StringTable.GetString(10128), parentId));

            if (drv.Length == 0)
                return;
            DataRow dr = drv[0];
            // Writes into the first control the new task already holds instead of adding one, so
            // the list must hold at least one control at this point.
            LoadingControl control = controls[0];
            ((Csla.Core.ICheckRules)(control)).SuppressRuleChecking();

            int useStandardAssisted = (int)dr[StringTable.GetString(10908)];
            int standardForbidden = (int)dr[StringTable.GetString(10938)];

            // The first flag takes precedence: when both flags are 1 the mode is StandardFirst;
            // when only the second flag is 1 the mode is OnlyAssistbox; when neither flag is 1 it
            // is AssistFirst.
            if (useStandardAssisted == 1)
                control.ContainerSelectMode = ContainerSelectMode.StandardFirst;
            else if (standardForbidden == 1)
                control.ContainerSelectMode = ContainerSelectMode.OnlyAssistbox;
            else
                control.ContainerSelectMode = ContainerSelectMode.AssistFirst;

            // Any value other than 1, including 0 or 2, gives Normal piling.
            if ((int)dr[StringTable.GetString(10966)] == 1)
                control.PileMode = PileMode.Pyramid;
            else control.PileMode = PileMode.Normal;
            control.CombineDepth = (float)dr[StringTable.GetString(11004)];
            control.PreferStand = (bool)dr[StringTable.GetString(11032)];
            control.LimitSectionSize = (bool)dr[StringTable.GetString(11058)];
            control.MaxSectionSize = (float)dr[StringTable.GetString(11094)];
            control.PreferUnitLoading = (bool)dr[StringTable.GetString(11126)];
            control.AllowPalletPileEachOther = (bool)dr[StringTable.GetString(11162)];
            control.PreferPileSameTypePalletFirst = (bool)dr[StringTable.GetString(11186)];
            control.PilePalletRequiredOverlapRate = (float)dr[StringTable.GetString(11236)];
            control.MinPalletHeight = (float)dr[StringTable.GetString(11308)];
            control.MinAreaRateRequired = (float)dr[StringTable.GetString(11348)];
            control.MixDifferentGroupInOneContainer = (bool)dr[StringTable.GetString(11384)];
            control.DefaultLoadBearingLevelOfMixPallet = (int)dr[StringTable.GetString(11422)];
            control.AllowPackGoodsDirectlyToContainer = (bool)dr[StringTable.GetString(11476)];
            control.PutNakedGoodsOnTheTopOfThePallet = (bool)dr[StringTable.GetString(11500)];
            // This is the only control field checked for DBNull; a null leaves RestLayerMode at
            // its current value.
            if (!Convert.IsDBNull(dr[StringTable.GetString(11518)]))
                control.RestLayerMode = (int)dr[StringTable.GetString(11518)];
            
            ((Csla.Core.ICheckRules)(control)).ResumeRuleChecking();
            ((Csla.Core.ICheckRules)(control)).CheckRules();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportPackedUnits(PackedUnitList units, 
            DataSet dataSet, Guid parentId, int stage)
        {
            // Uses the same table as ImportRootPackedUnits, but filtered by task ID and stage, so
            // a task's stage-0 units and stage-1 interim units come from separate calls.
            DataRow[] drv = dataSet.Tables[StringTable.GetString(9138)].Select(string.Format(StringTable.GetString(11548), parentId, stage));
            foreach (DataRow dr in drv)
            {
                // Unlike root units, these are created as child units and are only added to the
                // task's list, not saved on their own.
                PackedUnit PackedUnit = PackedUnit.CreateNewPackedUnit((Guid)dr[StringTable.GetString(9180)]);

                PackedUnit.Name = (string)dr[StringTable.GetString(426)];
                PackedUnit.Description = (string)dr[StringTable.GetString(1036)];
                PackedUnit.LoadStage = (int)dr[StringTable.GetString(9188)];
                PackedUnit.Quantity = (int)dr[StringTable.GetString(510)];
                PackedUnit.SequenceNumber = (int)dr[StringTable.GetString(9210)];
                // As in the root import, only the outer dimensions may be null; every other column
                // must be present and of exactly the cast type.
                if (!Convert.IsDBNull(dr[StringTable.GetString(9242)]))
                {
                    PackedUnit.OutX = (float)dr[StringTable.GetString(9242)];
                }

                if (!Convert.IsDBNull(dr[StringTable.GetString(9254)]))
                {
                    PackedUnit.OutY = (float)dr[StringTable.GetString(9254)];
                }

                if (!Convert.IsDBNull(dr[StringTable.GetString(9266)]))
                {
                    PackedUnit.OutZ = (float)dr[StringTable.GetString(9266)];
                }
                PackedUnit.ContainerName = (string)dr[StringTable.GetString(9278)];
                PackedUnit.CType = (int)dr[StringTable.GetString(1916)];
                PackedUnit.ContainerOutX = (float)dr[StringTable.GetString(9308)];
                PackedUnit.ContainerOutY = (float)dr[StringTable.GetString(9338)];
                PackedUnit.ContainerOutZ = (float)dr[StringTable.GetString(9368)];
                PackedUnit.ContainerWeight = (float)dr[StringTable.GetString(9398)];
                PackedUnit.Maxload = (float)dr[StringTable.GetString(9432)];
                PackedUnit.InnerX = (float)dr[StringTable.GetString(9450)];
                PackedUnit.InnerY = (float)dr[StringTable.GetString(9466)];
                PackedUnit.InnerZ = (float)dr[StringTable.GetString(9482)];
                PackedUnit.ExtendX = (float)dr[StringTable.GetString(9498)];
                PackedUnit.ExtendZ = (float)dr[StringTable.GetString(9524)];
                PackedUnit.MaxPackHeight = (float)dr[StringTable.GetString(9550)];
                PackedUnit.ForkliftWays = (int)dr[StringTable.GetString(9580)];
                PackedUnit.CornerX = (float)dr[StringTable.GetString(9608)];
                PackedUnit.CornerY = (float)dr[StringTable.GetString(9626)];
                PackedUnit.CornerZ = (float)dr[StringTable.GetString(9644)];
                PackedUnit.DoorX = (float)dr[StringTable.GetString(9662)];
                PackedUnit.DoorY = (float)dr[StringTable.GetString(9676)];
                PackedUnit.HathZ = (float)dr[StringTable.GetString(9690)];
                PackedUnit.HathY = (float)dr[StringTable.GetString(9704)];

                // Load blocks are matched by this unit's own ID and attached before the unit goes
                // into the list.
                ImportLoadBlocks(PackedUnit.LoadBlocks, dataSet, (Guid)dr[StringTable.GetString(9180)]);

                ((Csla.Core.ICheckRules)(PackedUnit)).ResumeRuleChecking();
                ((Csla.Core.ICheckRules)(PackedUnit)).CheckRules();

                units.Add(PackedUnit);

            }
        }

        /// <summary>
        /// Builds one block per row whose parent column matches the packed unit's ID and adds it to
        /// that unit's list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportLoadBlocks(LoadBlockList blocks, 
            DataSet dataSet, Guid parentId)
        {
            DataRow[] drv = dataSet.Tables[StringTable.GetString(10054)].Select(string.Format(StringTable.GetString(11620), parentId));
            foreach (DataRow dr in drv)
            {
                // A block gets no ID from the row; the link to its unit comes only from being
                // added to that unit's list.
                LoadBlock block = LoadBlock.CreateLoadBlock();

                ((Csla.Core.ICheckRules)(block)).SuppressRuleChecking();
                block.BlockNo = (int)dr[StringTable.GetString(11646)];
                block.GoodsName = (string)dr[StringTable.GetString(11664)];
                block.GWidth = (float)dr[StringTable.GetString(11694)];
                block.GHeight = (float)dr[StringTable.GetString(11708)];
                block.GLength = (float)dr[StringTable.GetString(11722)];
                block.LocType = (int)dr[StringTable.GetString(11736)];
                block.XInterstice = (float)dr[StringTable.GetString(11754)];
                block.ZInterstice = (float)dr[StringTable.GetString(11780)];
                block.XPos = (float)dr[StringTable.GetString(11806)];
                block.YPos = (float)dr[StringTable.GetString(11818)];
                block.ZPos = (float)dr[StringTable.GetString(11830)];
                block.XNum = (int)dr[StringTable.GetString(11842)];
                block.YNum = (int)dr[StringTable.GetString(11854)];
                block.ZNum = (int)dr[StringTable.GetString(11866)];
                block.GColor = (int)dr[StringTable.GetString(10474)];
                block.GoodsDescription = (string)dr[StringTable.GetString(11878)];
                // The row's weight is divided by the item count in the block to give a per-item
                // weight: 120 over 2 × 3 × 2 = 12 items gives 10.
                block.GWeight = ((float)dr[StringTable.GetString(10458)]) / (block.XNum * block.YNum * block.ZNum);
                // The nested-unit reference is unboxed directly, so the column must hold a Guid
                // and not DBNull.
                block.NestUnitRef = (Guid)dr[StringTable.GetString(11922)];

                block.IsSimple = (bool)dr[StringTable.GetString(11960)];

                ((Csla.Core.ICheckRules)(block)).ResumeRuleChecking();
                ((Csla.Core.ICheckRules)(block)).CheckRules();
                blocks.Add(block);
            }
        }
    }
}
