/*
 * Provides the shared helpers that build goods, box containers, pallets and options, run
 * OptEngineFactory, and count or check what a plan loaded; PackingRuleTests imports them with a
 * static using. Loaded turns a result into counts per goods type, looking through pallet units
 * into their inner blocks. AssertInsideAndApart checks that every block lies inside its container
 * and that no two blocks overlap. The tests run engines 0, 1, 2 and 10 on the same kinds of goods.
 * They also check railcar sorting and a high-low platform cloned to try a lower height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using Xunit;

namespace LoadMaster.Tests
{
    /// <summary>
    /// Load plans computed through OptEngineFactory, as the program calls it.
    /// </summary>
    public class PlanningEngineTests
    {
        /// <summary>
        /// Gives the six orientations 0 to 5. Orientations 0 and 1 are always allowed, and the
        /// other four only when turnAllowed is true. Every entry gets the same maxLayer and the
        /// same other arguments.
        /// </summary>
        internal static PackConstrain[] Orientations(bool turnAllowed = true, int maxLayer = 100)
        {
            return Enumerable.Range(0, 6).Select(loc => new PackConstrain(loc, loc == 0 || loc == 1 || turnAllowed, true, maxLayer, 0.33f)).ToArray();
        }

        internal static Package Goods(string name, float length, float width, float height, float weight, int quantity,
            int loadBearing = 5, bool bottomOnly = false, PackConstrain[] constrains = null)
        {
            // One Guid serves as both the ID and the goods type ID, so each call makes its own
            // goods type, and Loaded counts each call separately.
            var id = Guid.NewGuid();
            // Quantity is the argument after the 1. Without constraints, every orientation is
            // allowed with up to 100 layers.
            return new Package(id, id, name, name, 0, length, width, height, weight, 0, loadBearing, bottomOnly,
                1, quantity, 1, 0f, 0f, 0f, constrains ?? Orientations(), false, true, string.Empty, 0);
        }

        /// <summary>
        /// Builds a box whose length, width and height are passed twice to the constructor, once in
        /// each of the two places it takes them. stock becomes the Quantity, which is how many
        /// containers of the type the engines may use.
        /// </summary>
        internal static BoxContainer Box(float length, float width, float height, int stock, float maxLoad = 20000f)
        {
            var id = Guid.NewGuid();
            return new BoxContainer(id, "box", id, 100f, length, width, height, 2000f, maxLoad,
                length, width, height, 0f, 0f, 0f, 0f, 0f, 0f) { Quantity = stock };
        }

        /// <summary>
        /// Pallets always have the same 1200 by 1000 base; only the stock and the pack height vary.
        /// </summary>
        internal static PalletContainer Pallet(int stock, float packHeight = 1200f)
        {
            var id = Guid.NewGuid();
            return new PalletContainer(id, "pallet", id, 10f, 1200f, 1000f, 150f, 20f, 1000f, 0f, 0f, packHeight, 150f, 2) { Quantity = stock };
        }

        internal static LoadingOption Option()
        {
            // The baseline options; tests change single fields on a fresh copy.
            return new LoadingOption { ContainerSelectMode = 1, MixGroups = true, AllowGoodsDirectlyIntoContainer = true, CombineDepth = 2f };
        }

        internal static PlanningResult Plan(int optType, PackageList goods, ContainerList containers, ContainerList interim = null, LoadingOption option = null)
        {
            // option is the fourth argument, and the fifth is always a fresh Option(). The interim
            // list is empty unless pallets are given, and the empty container list and dictionary
            // are passed every time.
            return OptEngineFactory.CreateOptEngine(goods, containers, interim ?? new ContainerList(), option ?? Option(), Option(),
                new ContainerList(), new Dictionary<Guid, PackedContainer>(), optType).ExecutePlanning();
        }

        /// <summary>
        /// The goods loaded in the result, by goods type, with nested units counted through their
        /// inner plans.
        /// </summary>
        internal static Dictionary<Guid, int> Loaded(PlanningResult result)
        {
            // For each block, the count is CuboidNum × the packed container's Quantity × the
            // unit's Quantity when the block is a pallet unit. Example: a block that refers to a
            // unit with Quantity 1, whose inner block holds 12 cartons, in a packed container with
            // Quantity 2, adds 24 cartons.
            var counts = new Dictionary<Guid, int>();
            foreach (var packed in result.PackedContainers)
            {
                foreach (var block in packed.Blocks)
                {
                    // A block whose NestPackedUnitRef matches an interim unit stands for that
                    // unit. Its inner blocks are counted instead of the block itself.
                    var unit = result.InerimPackedUnits.FirstOrDefault(u => u.ID == block.NestPackedUnitRef);
                    var blocks = unit != null ? (IEnumerable<Block>)unit.Blocks : new[] { block };
                    foreach (var inner in blocks)
                    {
                        var type = inner.CuboidType.PackageType.GoodsTypeID;
                        // When the type is not in the dictionary yet, TryGetValue leaves n at 0.
                        counts.TryGetValue(type, out int n);
                        counts[type] = n + inner.CuboidNum * packed.Quantity * (unit != null ? unit.Quantity : 1);
                    }
                }
            }
            return counts;
        }

        /// <summary>
        /// Every comparison allows 0.01 for float error. A block may end exactly on the container's
        /// edge, and two blocks only overlap when they share more than 0.01 on all three axes, so
        /// touching faces are allowed. Every pair of blocks is compared, so the check grows with
        /// the square of the block count.
        /// </summary>
        internal static void AssertInsideAndApart(PlanningResult result)
        {
            foreach (var packed in result.PackedContainers)
            {
                var room = packed.Container.AvailableVolume;
                var blocks = packed.Blocks;
                for (int i = 0; i < blocks.Count; i++)
                {
                    var b = blocks[i];
                    Assert.True(b.XPos > -0.01f && b.YPos > -0.01f && b.ZPos > -0.01f, "block before the container's origin");
                    Assert.True(b.XEnd < room.XEnd + 0.01f && b.YEnd < room.YEnd + 0.01f && b.ZEnd < room.ZEnd + 0.01f, "block outside the container");
                    for (int j = i + 1; j < blocks.Count; j++)
                    {
                        var o = blocks[j];
                        bool overlap = Math.Min(b.XEnd, o.XEnd) - Math.Max(b.XPos, o.XPos) > 0.01f
                            && Math.Min(b.YEnd, o.YEnd) - Math.Max(b.YPos, o.YPos) > 0.01f
                            && Math.Min(b.ZEnd, o.ZEnd) - Math.Max(b.ZPos, o.ZPos) > 0.01f;
                        Assert.False(overlap, "blocks overlap");
                    }
                }
            }
        }

        /// <summary>
        /// The 20000-long beam fits in no 5900 container, so it must be missing from the result,
        /// while every other good is fully loaded. Only engine 10 gets pallets and marks the
        /// cartons for them, so only it may produce interim units.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(10)]
        [InlineData(0)]
        public void Each_engine_packs_every_good_that_fits_and_leaves_the_too_big_one(int optType)
        {
            var cartons = Goods("carton", 600f, 400f, 300f, 10f, 40);
            var drums = Goods("drum", 500f, 500f, 800f, 30f, 12);
            var beam = Goods("beam", 20000f, 300f, 300f, 50f, 2);
            // Too big for a pallet, so it is loaded as it is even where it should go on one.
            var crate = Goods("crate", 1500f, 1200f, 1000f, 40f, 2);
            crate.CaseManner = EncaseManner.MixOnPallet;
            var goods = new PackageList { cartons, drums, beam, crate };
            var containers = new ContainerList { Box(5900f, 2350f, 2390f, 3) };
            var interim = optType == 10 ? new ContainerList { Pallet(50) } : null;
            if (optType == 10)
                cartons.CaseManner = EncaseManner.MixOnPallet;

            var result = Plan(optType, goods, containers, interim);

            Assert.NotEmpty(result.PackedContainers);
            AssertInsideAndApart(result);
            var loaded = Loaded(result);
            Assert.Equal(40, loaded[cartons.GoodsTypeID]);
            Assert.Equal(12, loaded[drums.GoodsTypeID]);
            Assert.Equal(2, loaded[crate.GoodsTypeID]);
            Assert.False(loaded.ContainsKey(beam.GoodsTypeID));
            // The box type has 3 in stock.
            Assert.True(result.PackedContainers.Sum(p => p.Quantity) <= 3);
            Assert.Equal(optType == 10, result.InerimPackedUnits.Count > 0);
        }
    
        [Fact]
        public void Railcars_sort_among_other_containers_and_a_platform_tried_lower_keeps_its_own_heights()
        {
            // Makes a 2800 by 2800 railcar of the given length. The last two values are the same
            // for every railcar built here.
            Func<float, RailcarContainer> rail = length =>
            {
                var railId = Guid.NewGuid();
                return new RailcarContainer(railId, "rail", railId, 100f, length, 2800f, 2800f, 20000f, 60000f, length, 2800f, 2800f, 0f, 0f, 0f, 2000f, 2500f);
            };
            var containers = new ContainerList { rail(15000f), rail(12000f), Box(5900f, 2350f, 2390f, 1) };
            // Sorting a list that mixes railcars with a box must keep all three entries.
            containers.SortContainers();
            Assert.Equal(3, containers.Count);

            // The solver tries a lower height on a clone, as Container, and keeps the original.
            var id = Guid.NewGuid();
            // The platform is 2600 high. The asserted heights fit a front part 300 lower than the
            // height it is given: 2600 − 300 = 2300 before the trial, and 1000 − 300 = 700 on the
            // clone.
            var platform = new HighLowPlatformContainer(id, "platform", id, 100f, 12000f, 2400f, 2600f, 3000f, 20000f,
                12000f, 2400f, 2600f, 0f, 0f, 0f, 3000f, 300f);
            // The clone is made through the Container type, and ApplyHeight on it must leave the
            // platform's front and back heights as they were.
            Container trial = ((Container)platform).Clone();
            trial.ApplyHeight(1000f);
            Assert.Equal(700f, trial.FrontVolume.YSize);
            Assert.Equal(2300f, platform.FrontVolume.YSize);
            Assert.Equal(2600f, platform.BackVolume.YSize);
        }

        [Fact]
        public void The_simple_engine_lists_what_one_container_holds_of_each_good()
        {
            var cartons = Goods("carton", 600f, 400f, 300f, 10f, 40);
            var beam = Goods("beam", 20000f, 300f, 300f, 50f, 2);

            // Engine 2 reports one container filled with the cartons, beyond the 40 in stock. By
            // volume a 5900 by 2350 by 2390 box holds about 460 cartons of 600 by 400 by 300, so
            // more than 400 shows that it filled the box. The beam, which fits nowhere, must not
            // appear.
            var result = Plan(2, new PackageList { cartons, beam }, new ContainerList { Box(5900f, 2350f, 2390f, 3) });

            AssertInsideAndApart(result);
            var single = Assert.Single(result.PackedContainers);
            Assert.All(single.Blocks, b => Assert.Equal(cartons.GoodsTypeID, b.CuboidType.PackageType.GoodsTypeID));
            Assert.True(single.Blocks.TotalNumber > 400);
        }
    }
}
