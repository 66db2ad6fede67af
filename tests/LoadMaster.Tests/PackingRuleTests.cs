/*
 * Checks single loading rules on plans computed through the engines, using the goods, container,
 * option and counting helpers imported from PlanningEngineTests. Each test builds a small case
 * whose numbers leave exactly one correct outcome: a loaded count, a height bound, or a placement
 * on the floor. Orientation, layer limits, load-bearing levels, bottom-only goods, pallet piling,
 * section size, container stock, whole groups and case remainders are each checked on their own.
 * The last test calls block splitting and the strip builder directly rather than through a plan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using Xunit;
using static LoadMaster.Tests.PlanningEngineTests;

namespace LoadMaster.Tests
{
    /// <summary>
    /// The loading rules the engines rest on, checked on computed plans.
    /// </summary>
    public class PackingRuleTests
    {
        /// <summary>
        /// The container is 800 long, 800 wide and 2000 high, so a 1000-long pole fits only stood
        /// on end. Orientations(false) allows just orientations 0 and 1, so none are loaded; with
        /// every orientation allowed, all 4 are.
        /// </summary>
        [Fact]
        public void A_good_stands_up_only_where_that_orientation_is_allowed()
        {
            // Lying, the pole is longer than the container; standing, it fits.
            Func<bool, int> loaded = turn =>
            {
                var pole = Goods("pole", 1000f, 200f, 200f, 5f, 4, constrains: Orientations(turn));
                var result = Plan(1, new PackageList { pole }, new ContainerList { Box(800f, 800f, 2000f, 1) });
                AssertInsideAndApart(result);
                // A goods type that was not loaded has no key in Loaded, so it counts as 0 rather
                // than throwing.
                return Loaded(result).TryGetValue(pole.GoodsTypeID, out int n) ? n : 0;
            };

            Assert.Equal(0, loaded(false));
            Assert.Equal(4, loaded(true));
        }

        /// <summary>
        /// The crates cannot turn and may go at most 2 layers high. At most 10 fit side by side on
        /// the floor (5 along 5900 and 2 across 2350), so all 20 need exactly two 300-high layers.
        /// That puts every top at 600, with 0.01 allowed for float error.
        /// </summary>
        [Fact]
        public void Goods_are_stacked_no_higher_than_their_layer_limit()
        {
            var crate = Goods("crate", 1000f, 1000f, 300f, 5f, 20, constrains: Orientations(false, 2));
            var result = Plan(1, new PackageList { crate }, new ContainerList { Box(5900f, 2350f, 2390f, 1) });

            Assert.Equal(20, Loaded(result)[crate.GoodsTypeID]);
            Assert.All(result.PackedContainers.SelectMany(p => p.Blocks), b => Assert.True(b.YEnd <= 600.01f));
        }

        /// <summary>
        /// Both goods have the same size, so a plan can put either on the other. Eggs have level 1
        /// and bricks level 5, so eggs may sit on bricks but bricks must never sit on eggs.
        /// </summary>
        [Fact]
        public void No_good_rests_on_one_of_a_lower_load_bearing_level()
        {
            var eggs = Goods("eggs", 600f, 400f, 400f, 5f, 30, loadBearing: 1);
            var bricks = Goods("bricks", 600f, 400f, 400f, 40f, 30, loadBearing: 5);
            var result = Plan(1, new PackageList { eggs, bricks }, new ContainerList { Box(2400f, 1200f, 2000f, 2) });

            var loaded = Loaded(result);
            Assert.Equal(30, loaded[eggs.GoodsTypeID]);
            Assert.Equal(30, loaded[bricks.GoodsTypeID]);
            // Within each packed container, a block counts as directly below another when its top
            // meets the other's bottom within 0.01 and their X and Z footprints overlap by more
            // than 0.01.
            foreach (var blocks in result.PackedContainers.Select(p => p.Blocks))
                foreach (var top in blocks)
                    foreach (var below in blocks.Where(b => Math.Abs(b.YEnd - top.YPos) < 0.01f
                        && Math.Min(b.XEnd, top.XEnd) > Math.Max(b.XPos, top.XPos) + 0.01f
                        && Math.Min(b.ZEnd, top.ZEnd) > Math.Max(b.ZPos, top.ZPos) + 0.01f))
                        Assert.True(below.CuboidType.PackageType.LoadBearingLevel >= top.CuboidType.PackageType.LoadBearingLevel);
        }

        [Fact]
        public void Bottom_only_goods_stay_on_the_floor()
        {
            // Barrels may go only on the container floor, so every barrel block must start at
            // height 0. The boxes can still be stacked.
            var barrel = Goods("barrel", 600f, 600f, 500f, 80f, 30, bottomOnly: true);
            var box = Goods("box", 600f, 400f, 300f, 5f, 60);
            var result = Plan(1, new PackageList { barrel, box }, new ContainerList { Box(5900f, 2350f, 2390f, 2) });

            Assert.Equal(30, Loaded(result)[barrel.GoodsTypeID]);
            Assert.All(result.PackedContainers.SelectMany(p => p.Blocks).Where(b => b.CuboidType.PackageType.GoodsTypeID == barrel.GoodsTypeID),
                b => Assert.True(b.YPos < 0.01f));
        }

        [Fact]
        public void Pallets_are_piled_only_when_the_option_allows()
        {
            // Builds the same pallet plan (engine 10) with piling switched on or off. Only the
            // cartons are marked to mix on a pallet; the sacks are loaded as they are.
            Func<bool, PlanningResult> plan = pile =>
            {
                var option = Option();
                option.AllowPalletPileEachOther = pile;
                var carton = Goods("carton", 600f, 500f, 400f, 10f, 96);
                carton.CaseManner = EncaseManner.MixOnPallet;
                var goods = new PackageList { carton, Goods("sack", 500f, 400f, 200f, 10f, 60) };
                return Plan(10, goods, new ContainerList { Box(5900f, 2350f, 2390f, 1) }, new ContainerList { Pallet(40, 800f) }, option);
            };
            // A pallet in the plan is a block that refers to one of the interim packed units.
            Func<PlanningResult, Block[]> pallets = result => result.PackedContainers.SelectMany(p => p.Blocks)
                .Where(b => result.InerimPackedUnits.Any(u => u.ID == b.NestPackedUnitRef)).ToArray();

            // Pallets must be present before their heights are checked, or the floor-only check
            // below would pass with nothing to check.
            var floorOnly = plan(false);
            Assert.NotEmpty(pallets(floorOnly));
            Assert.All(pallets(floorOnly), b => Assert.True(b.YPos < 0.01f));
            // With piling allowed, at least one pallet must stand above the floor.
            Assert.Contains(pallets(plan(true)), b => b.YPos > 0.01f);
        }

        /// <summary>
        /// With the section size limited to 1000, no block may be deeper than 1000 along Z. All 200
        /// cartons must still be loaded, inside the container and without overlap.
        /// </summary>
        [Fact]
        public void Sections_are_cut_to_the_section_size_limit()
        {
            var option = Option();
            option.LimitSectionSize = true;
            option.MaxSectionSize = 1000f;
            var carton = Goods("carton", 300f, 400f, 300f, 5f, 200, constrains: Orientations(false));
            var result = Plan(1, new PackageList { carton }, new ContainerList { Box(5900f, 2350f, 2390f, 1) }, null, option);

            Assert.Equal(200, Loaded(result)[carton.GoodsTypeID]);
            AssertInsideAndApart(result);
            Assert.All(result.PackedContainers.SelectMany(p => p.Blocks), b => Assert.True(b.ZSize <= 1000.01f));
        }

        /// <summary>
        /// Runs under each container select mode 0 to 3. The small type holds 4 one-layer crates (2
        /// by 2) and has 3 in stock; the large type holds 6 (3 by 2) and has 1. That gives 3 × 4 +
        /// 6 = 18 of the 30 crates, and no mode may use more containers than are in stock.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void No_more_containers_are_used_than_are_in_stock(int containerSelectMode)
        {
            var crate = Goods("crate", 1000f, 1000f, 1000f, 5f, 30, constrains: Orientations(false, 1));
            var option = Option();
            option.ContainerSelectMode = containerSelectMode;
            var result = Plan(1, new PackageList { crate }, new ContainerList { Box(2000f, 2000f, 1200f, 3), Box(3000f, 2000f, 1200f, 1) }, null, option);

            // Length 2500 separates the two container types: the small one is 2000 long and the
            // large one 3000.
            Assert.True(result.PackedContainers.Where(p => p.Container.ContainerLength < 2500f).Sum(p => p.Quantity) <= 3);
            Assert.True(result.PackedContainers.Where(p => p.Container.ContainerLength > 2500f).Sum(p => p.Quantity) <= 1);
            Assert.Equal(18, Loaded(result)[crate.GoodsTypeID]);
        }
    
        /// <summary>
        /// With groups not mixed, the 10 crates of "order 1" must stay together. The small type
        /// holds only 4 even though 5 are in stock, so only one large container (6 × 2 = 12 places)
        /// can take the whole group.
        /// </summary>
        [Fact]
        public void A_group_goes_whole_into_a_container_type_that_can_hold_it()
        {
            var crate = Goods("crate", 1000f, 1000f, 1000f, 5f, 10, constrains: Orientations(false, 1));
            crate.GroupName = "order 1";
            var option = Option();
            option.MixGroups = false;
            var small = Box(2000f, 2000f, 1200f, 5);
            var large = Box(6000f, 2000f, 1200f, 1);

            var result = Plan(1, new PackageList { crate }, new ContainerList { small, large }, null, option);

            var packed = Assert.Single(result.PackedContainers);
            Assert.Equal(large.ID, packed.Container.ID);
            Assert.Equal(10, packed.Blocks.TotalNumber);
        }

        [Fact]
        public void Single_sku_goods_go_as_whole_cases_and_their_remainder_neither_loose_nor_twice()
        {
            // 27 items, 12 to a case: 2 whole cases and 3 items whose rule is a mixed case.
            Guid itemType = Guid.NewGuid(), caseType = Guid.NewGuid();
            // Builds the item and its case from scratch and calls the factory directly. Plan
            // always passes a fresh Option() as the fifth argument, while here that argument must
            // carry the fill flags and the minimum pallet height.
            Func<int, float, Dictionary<Guid, int>> loaded = (optType, minPalletHeight) =>
            {
                var item = new Package(Guid.NewGuid(), itemType, "item", "item", 0, 200f, 200f, 200f, 1f, 0, 5, false,
                    1, 27, 1, 0f, 0f, 0f, Orientations(), false, true, string.Empty, 0);
                // The item and its case refer to each other through UpCase and UnderCase. The
                // case's own count of 0 leaves its quantity to come from the items.
                item.UpCase = new Package(Guid.NewGuid(), caseType, "case", "case", 0, 600f, 400f, 400f, 12f, 0, 5, false,
                    12, 0, 1, 0f, 0f, 0f, Orientations(), false, true, string.Empty, 0) { UnderCase = item };
                item.CaseManner = EncaseManner.PoinitedSKU;
                item.DealRemainder = RemainderDeal.MixCase;
                var interim = Option();
                // A chained assignment that sets all three fill flags to true.
                interim.DividUnitSKUToFill = interim.SideFill = interim.TopFill = true;
                interim.MinPalletHeight = minPalletHeight;
                return Loaded(OptEngineFactory.CreateOptEngine(new PackageList { item }, new ContainerList { Box(5900f, 2350f, 2390f, 3) },
                    new ContainerList { Pallet(50) }, Option(), interim, new ContainerList(), new Dictionary<Guid, PackedContainer>(), optType).ExecutePlanning());
            };

            // On the pallet stage the cases are built and loaded; the mixed-case remainder is not
            // filled in loose.
            var pallets = loaded(1, 0f);
            // Engine 1 must load exactly the 2 whole cases. No item may appear as a separate goods
            // type, because the 3 left over are not filled in loose.
            Assert.Equal(2, pallets[caseType]);
            Assert.False(pallets.ContainsKey(itemType));
            // A mixed pallet too low to keep gives its 3 items back once.
            var lowMixed = loaded(10, 2000f);
            Assert.Equal(2, lowMixed[caseType]);
            Assert.Equal(3, lowMixed[itemType]);
        }

        [Fact]
        public void No_good_is_lost_when_a_block_is_split_into_units_or_a_strip_has_no_tail()
        {
            // A 2 × 3 × 1 block of cartons must split into 6 single units, each at its own
            // position, so no unit is lost or doubled.
            var carton = Goods("carton", 400f, 300f, 250f, 10f, 100);
            var cuboid = carton.CuboidsForUse[0];
            var units = new BlockList { new Block(cuboid, 2, 3, 1, 0f, 0f, 0f) }.SplitIntoUnits();
            Assert.Equal(6, units.TotalNumber);
            Assert.Equal(6, units.Select(b => (b.XPos, b.YPos, b.ZPos)).Distinct().Count());

            // A strip 1200 by 2000 by 250 is built from one 300 by 400 by 250 space and the carton
            // cuboid.
            var strip = new StripLayout.StripBuilder(new Volume(0f, 0f, 0f, 1200f, 2000f, 250f, 5),
                new VolumeList { new Volume(0f, 0f, 0f, 300f, 400f, 250f, 5) }, new List<Cuboid> { cuboid }, 0, 250f);
            // null is passed as the last cuboid argument, the no-tail case in the test name;
            // Compute must still place at least one carton.
            strip.SetCuboids(2, 0, cuboid, null);
            Assert.True(strip.Compute().TotalNumber > 0);
        }
    }
}
