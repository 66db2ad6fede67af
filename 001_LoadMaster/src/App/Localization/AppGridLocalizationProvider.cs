/*
 * Supplies the text a Telerik grid shows for its built-in strings by overriding the grid
 * localization provider's lookup. An incoming id is compared, in a fixed order, against entries
 * fetched from ColumnKeys.StringTable by integer index. The first match returns another table
 * entry, also fetched by index, and several different ids share one result entry. No display text
 * is written in this code itself: both the keys and the values come from the table at call time.
 * The constructor calls Bootstrapper.Initialize before the instance can serve any lookup, so
 * whatever that call sets up is in place before the first comparison.
 */
using System.Runtime.CompilerServices;
using Bootstrap2;
using Telerik.WinControls.UI.Localization;

namespace App.Localization {
    /// <summary>
    /// The class holds no fields, so it keeps no state or cache between calls; every answer depends
    /// only on the id passed in and on what ColumnKeys.StringTable returns at that moment. Besides
    /// the constructor, its only member is the override below, which the grid reaches through the
    /// base provider type.
    /// </summary>
    internal class AppGridLocalizationProvider : RadGridLocalizationProvider {
        /// <summary>
        /// Replaces the base lookup completely and never calls the base implementation, so any id
        /// this chain does not list yields string.Empty rather than the base class's default text.
        /// The result comes from a linear chain of 173 comparisons checked top to bottom, and the
        /// first equal key decides the answer. NoInlining keeps the JIT from folding this method
        /// into its callers, so it always runs as a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetLocalizedString(string id) {
            // A null id skips the whole chain and falls through to the string.Empty return at the
            // end. The string == operator would not throw on null, so without this guard every
            // comparison would still run and simply be false; the guard saves 173 table lookups in
            // that case.
            if (id is not null) {
                // Each comparison uses string ==, which checks ordinal, case-sensitive equality of
                // the contents. GetString is called again for every branch, so an id that matches
                // late costs many table lookups. If two key indexes ever produced equal strings,
                // only the earlier branch could match, because the method returns on the first
                // hit.
                if (id == ColumnKeys.StringTable.GetString(24400)) {
                    return ColumnKeys.StringTable.GetString(33716);
                }

                // Result index 33724 is also returned at the branch for key 25378, so two
                // different ids display the same text. For example, an id equal to
                // GetString(25378) fails the 19 comparisons from here down to key 25332 and
                // matches on the 20th, returning GetString(33724), exactly what this branch
                // returns.
                if (id == ColumnKeys.StringTable.GetString(24448)) {
                    return ColumnKeys.StringTable.GetString(33724);
                }

                // Result 33732 is shared with the branch for key 25426, the 21st comparison;
                // editing that table entry changes both displays at once.
                if (id == ColumnKeys.StringTable.GetString(24496)) {
                    return ColumnKeys.StringTable.GetString(33732);
                }

                if (id == ColumnKeys.StringTable.GetString(24556)) {
                    return ColumnKeys.StringTable.GetString(33742);
                }

                // Results 33752, 33760 and 33768, returned by this branch and the next two, are
                // each reused later, by keys 25534, 25580 and 25634. Changing one table entry
                // therefore affects two grid strings.
                if (id == ColumnKeys.StringTable.GetString(24604)) {
                    return ColumnKeys.StringTable.GetString(33752);
                }

                if (id == ColumnKeys.StringTable.GetString(24650)) {
                    return ColumnKeys.StringTable.GetString(33760);
                }

                if (id == ColumnKeys.StringTable.GetString(24704)) {
                    return ColumnKeys.StringTable.GetString(33768);
                }

                // Result 33780 appears only here; key 24776 has no later branch reusing it, so
                // editing that entry affects just this one id.
                if (id == ColumnKeys.StringTable.GetString(24776)) {
                    return ColumnKeys.StringTable.GetString(33780);
                }

                // Results 33788, 33798, 33806 and 33818, from this branch through key 24980, are
                // each returned again for keys 25752, 25796, 25844 and 25910.
                if (id == ColumnKeys.StringTable.GetString(24822)) {
                    return ColumnKeys.StringTable.GetString(33788);
                }

                if (id == ColumnKeys.StringTable.GetString(24866)) {
                    return ColumnKeys.StringTable.GetString(33798);
                }

                if (id == ColumnKeys.StringTable.GetString(24914)) {
                    return ColumnKeys.StringTable.GetString(33806);
                }

                if (id == ColumnKeys.StringTable.GetString(24980)) {
                    return ColumnKeys.StringTable.GetString(33818);
                }

                if (id == ColumnKeys.StringTable.GetString(25028)) {
                    return ColumnKeys.StringTable.GetString(33828);
                }

                // Result 33844 is also returned for key 26010, further down the chain.
                if (id == ColumnKeys.StringTable.GetString(25080)) {
                    return ColumnKeys.StringTable.GetString(33844);
                }

                if (id == ColumnKeys.StringTable.GetString(25132)) {
                    return ColumnKeys.StringTable.GetString(33854);
                }

                if (id == ColumnKeys.StringTable.GetString(25184)) {
                    return ColumnKeys.StringTable.GetString(33862);
                }

                // Result 33888 is used by this branch alone.
                if (id == ColumnKeys.StringTable.GetString(25234)) {
                    return ColumnKeys.StringTable.GetString(33888);
                }

                // Result 33904 is returned for three ids: here, and again for keys 26432 and
                // 26476. Three separate grid strings therefore show the same table text.
                if (id == ColumnKeys.StringTable.GetString(25286)) {
                    return ColumnKeys.StringTable.GetString(33904);
                }

                if (id == ColumnKeys.StringTable.GetString(25332)) {
                    return ColumnKeys.StringTable.GetString(33914);
                }

                // This branch returns index 33724, the same as the branch for key 24448, so two
                // distinct ids resolve to one table entry.
                if (id == ColumnKeys.StringTable.GetString(25378)) {
                    return ColumnKeys.StringTable.GetString(33724);
                }

                if (id == ColumnKeys.StringTable.GetString(25426)) {
                    return ColumnKeys.StringTable.GetString(33732);
                }

                if (id == ColumnKeys.StringTable.GetString(25486)) {
                    return ColumnKeys.StringTable.GetString(33932);
                }

                if (id == ColumnKeys.StringTable.GetString(25534)) {
                    return ColumnKeys.StringTable.GetString(33752);
                }

                if (id == ColumnKeys.StringTable.GetString(25580)) {
                    return ColumnKeys.StringTable.GetString(33760);
                }

                if (id == ColumnKeys.StringTable.GetString(25634)) {
                    return ColumnKeys.StringTable.GetString(33768);
                }

                // Key 25706 gets its own result, 33948, instead of reusing an earlier one, unlike
                // most of its neighbours in this stretch.
                if (id == ColumnKeys.StringTable.GetString(25706)) {
                    return ColumnKeys.StringTable.GetString(33948);
                }

                if (id == ColumnKeys.StringTable.GetString(25752)) {
                    return ColumnKeys.StringTable.GetString(33788);
                }

                if (id == ColumnKeys.StringTable.GetString(25796)) {
                    return ColumnKeys.StringTable.GetString(33798);
                }

                if (id == ColumnKeys.StringTable.GetString(25844)) {
                    return ColumnKeys.StringTable.GetString(33806);
                }

                if (id == ColumnKeys.StringTable.GetString(25910)) {
                    return ColumnKeys.StringTable.GetString(33818);
                }

                // Result 33958 is returned only here, between branches that reuse results from the
                // first part of the chain.
                if (id == ColumnKeys.StringTable.GetString(25958)) {
                    return ColumnKeys.StringTable.GetString(33958);
                }

                if (id == ColumnKeys.StringTable.GetString(26010)) {
                    return ColumnKeys.StringTable.GetString(33844);
                }

                if (id == ColumnKeys.StringTable.GetString(26062)) {
                    return ColumnKeys.StringTable.GetString(33976);
                }

                if (id == ColumnKeys.StringTable.GetString(26114)) {
                    return ColumnKeys.StringTable.GetString(33986);
                }

                if (id == ColumnKeys.StringTable.GetString(26164)) {
                    return ColumnKeys.StringTable.GetString(34004);
                }

                if (id == ColumnKeys.StringTable.GetString(26216)) {
                    return ColumnKeys.StringTable.GetString(34014);
                }

                if (id == ColumnKeys.StringTable.GetString(26260)) {
                    return ColumnKeys.StringTable.GetString(34020);
                }

                if (id == ColumnKeys.StringTable.GetString(26310)) {
                    return ColumnKeys.StringTable.GetString(34034);
                }

                if (id == ColumnKeys.StringTable.GetString(26368)) {
                    return ColumnKeys.StringTable.GetString(34044);
                }

                // This branch and the next one, keys 26432 and 26476, both return 33904, the same
                // entry already used for key 25286.
                if (id == ColumnKeys.StringTable.GetString(26432)) {
                    return ColumnKeys.StringTable.GetString(33904);
                }

                if (id == ColumnKeys.StringTable.GetString(26476)) {
                    return ColumnKeys.StringTable.GetString(33904);
                }

                if (id == ColumnKeys.StringTable.GetString(26520)) {
                    return ColumnKeys.StringTable.GetString(34060);
                }

                if (id == ColumnKeys.StringTable.GetString(26574)) {
                    return ColumnKeys.StringTable.GetString(34086);
                }

                if (id == ColumnKeys.StringTable.GetString(26624)) {
                    return ColumnKeys.StringTable.GetString(34102);
                }

                if (id == ColumnKeys.StringTable.GetString(26674)) {
                    return ColumnKeys.StringTable.GetString(34110);
                }

                // Results 34118 and 34126, from this branch and the next, are each returned for
                // three different ids: here, for keys 27144 and 27184, and for keys 29608 and
                // 29664.
                if (id == ColumnKeys.StringTable.GetString(26722)) {
                    return ColumnKeys.StringTable.GetString(34118);
                }

                if (id == ColumnKeys.StringTable.GetString(26772)) {
                    return ColumnKeys.StringTable.GetString(34126);
                }

                // Result 34134 is also returned for key 27760.
                if (id == ColumnKeys.StringTable.GetString(26830)) {
                    return ColumnKeys.StringTable.GetString(34134);
                }

                if (id == ColumnKeys.StringTable.GetString(26892)) {
                    return ColumnKeys.StringTable.GetString(34140);
                }

                if (id == ColumnKeys.StringTable.GetString(26940)) {
                    return ColumnKeys.StringTable.GetString(34146);
                }

                if (id == ColumnKeys.StringTable.GetString(26990)) {
                    return ColumnKeys.StringTable.GetString(34152);
                }

                if (id == ColumnKeys.StringTable.GetString(27046)) {
                    return ColumnKeys.StringTable.GetString(34166);
                }

                if (id == ColumnKeys.StringTable.GetString(27096)) {
                    return ColumnKeys.StringTable.GetString(34180);
                }

                if (id == ColumnKeys.StringTable.GetString(27144)) {
                    return ColumnKeys.StringTable.GetString(34118);
                }

                if (id == ColumnKeys.StringTable.GetString(27184)) {
                    return ColumnKeys.StringTable.GetString(34126);
                }

                // The result index 7038 lies far below the 33716–36366 band most results use.
                // Indexes are only positions in the table, and nothing here requires results to be
                // ordered or grouped.
                if (id == ColumnKeys.StringTable.GetString(27232)) {
                    return ColumnKeys.StringTable.GetString(7038);
                }

                if (id == ColumnKeys.StringTable.GetString(27280)) {
                    return ColumnKeys.StringTable.GetString(34192);
                }

                if (id == ColumnKeys.StringTable.GetString(27344)) {
                    return ColumnKeys.StringTable.GetString(34208);
                }

                if (id == ColumnKeys.StringTable.GetString(27394)) {
                    return ColumnKeys.StringTable.GetString(34220);
                }

                if (id == ColumnKeys.StringTable.GetString(27450)) {
                    return ColumnKeys.StringTable.GetString(34240);
                }

                if (id == ColumnKeys.StringTable.GetString(27504)) {
                    return ColumnKeys.StringTable.GetString(34258);
                }

                if (id == ColumnKeys.StringTable.GetString(27546)) {
                    return ColumnKeys.StringTable.GetString(34266);
                }

                if (id == ColumnKeys.StringTable.GetString(27596)) {
                    return ColumnKeys.StringTable.GetString(34274);
                }

                if (id == ColumnKeys.StringTable.GetString(27658)) {
                    return ColumnKeys.StringTable.GetString(34286);
                }

                if (id == ColumnKeys.StringTable.GetString(27710)) {
                    return ColumnKeys.StringTable.GetString(34292);
                }

                // Reuses result 34134, first returned for key 26830, so these two ids display
                // identical text.
                if (id == ColumnKeys.StringTable.GetString(27760)) {
                    return ColumnKeys.StringTable.GetString(34134);
                }

                if (id == ColumnKeys.StringTable.GetString(27816)) {
                    return ColumnKeys.StringTable.GetString(34298);
                }

                if (id == ColumnKeys.StringTable.GetString(27854)) {
                    return ColumnKeys.StringTable.GetString(34308);
                }

                if (id == ColumnKeys.StringTable.GetString(27900)) {
                    return ColumnKeys.StringTable.GetString(34320);
                }

                if (id == ColumnKeys.StringTable.GetString(27948)) {
                    return ColumnKeys.StringTable.GetString(34332);
                }

                if (id == ColumnKeys.StringTable.GetString(27992)) {
                    return ColumnKeys.StringTable.GetString(34344);
                }

                if (id == ColumnKeys.StringTable.GetString(28054)) {
                    return ColumnKeys.StringTable.GetString(34356);
                }

                if (id == ColumnKeys.StringTable.GetString(28108)) {
                    return ColumnKeys.StringTable.GetString(34370);
                }

                if (id == ColumnKeys.StringTable.GetString(28146)) {
                    return ColumnKeys.StringTable.GetString(34386);
                }

                if (id == ColumnKeys.StringTable.GetString(28192)) {
                    return ColumnKeys.StringTable.GetString(34396);
                }

                if (id == ColumnKeys.StringTable.GetString(28220)) {
                    return ColumnKeys.StringTable.GetString(34406);
                }

                if (id == ColumnKeys.StringTable.GetString(28258)) {
                    return ColumnKeys.StringTable.GetString(34418);
                }

                if (id == ColumnKeys.StringTable.GetString(28288)) {
                    return ColumnKeys.StringTable.GetString(34432);
                }

                if (id == ColumnKeys.StringTable.GetString(28324)) {
                    return ColumnKeys.StringTable.GetString(34446);
                }

                if (id == ColumnKeys.StringTable.GetString(28350)) {
                    return ColumnKeys.StringTable.GetString(34458);
                }

                if (id == ColumnKeys.StringTable.GetString(28388)) {
                    return ColumnKeys.StringTable.GetString(34472);
                }

                if (id == ColumnKeys.StringTable.GetString(28428)) {
                    return ColumnKeys.StringTable.GetString(34486);
                }

                if (id == ColumnKeys.StringTable.GetString(28470)) {
                    return ColumnKeys.StringTable.GetString(34500);
                }

                if (id == ColumnKeys.StringTable.GetString(28506)) {
                    return ColumnKeys.StringTable.GetString(34514);
                }

                if (id == ColumnKeys.StringTable.GetString(28540)) {
                    return ColumnKeys.StringTable.GetString(34526);
                }

                if (id == ColumnKeys.StringTable.GetString(28570)) {
                    return ColumnKeys.StringTable.GetString(34534);
                }

                if (id == ColumnKeys.StringTable.GetString(28598)) {
                    return ColumnKeys.StringTable.GetString(34542);
                }

                if (id == ColumnKeys.StringTable.GetString(28638)) {
                    return ColumnKeys.StringTable.GetString(34552);
                }

                if (id == ColumnKeys.StringTable.GetString(28666)) {
                    return ColumnKeys.StringTable.GetString(34560);
                }

                if (id == ColumnKeys.StringTable.GetString(28692)) {
                    return ColumnKeys.StringTable.GetString(34568);
                }

                if (id == ColumnKeys.StringTable.GetString(28726)) {
                    return ColumnKeys.StringTable.GetString(34588);
                }

                if (id == ColumnKeys.StringTable.GetString(28808)) {
                    return ColumnKeys.StringTable.GetString(34608);
                }

                if (id == ColumnKeys.StringTable.GetString(28868)) {
                    return ColumnKeys.StringTable.GetString(34626);
                }

                if (id == ColumnKeys.StringTable.GetString(28932)) {
                    return ColumnKeys.StringTable.GetString(34674);
                }

                if (id == ColumnKeys.StringTable.GetString(28992)) {
                    return ColumnKeys.StringTable.GetString(34686);
                }

                if (id == ColumnKeys.StringTable.GetString(29052)) {
                    return ColumnKeys.StringTable.GetString(34698);
                }

                if (id == ColumnKeys.StringTable.GetString(29116)) {
                    return ColumnKeys.StringTable.GetString(34716);
                }

                if (id == ColumnKeys.StringTable.GetString(29180)) {
                    return ColumnKeys.StringTable.GetString(34734);
                }

                if (id == ColumnKeys.StringTable.GetString(29252)) {
                    return ColumnKeys.StringTable.GetString(34742);
                }

                if (id == ColumnKeys.StringTable.GetString(29324)) {
                    return ColumnKeys.StringTable.GetString(34754);
                }

                if (id == ColumnKeys.StringTable.GetString(29396)) {
                    return ColumnKeys.StringTable.GetString(34774);
                }

                // Reaching this branch already costs 102 key lookups, one for every comparison
                // above it; ids near the end of the chain are the most expensive to resolve.
                if (id == ColumnKeys.StringTable.GetString(29486)) {
                    return ColumnKeys.StringTable.GetString(34802);
                }

                if (id == ColumnKeys.StringTable.GetString(29544)) {
                    return ColumnKeys.StringTable.GetString(34816);
                }

                // Third use of result indexes 34118 and 34126, together with the next branch; all
                // three pairs change together if those table entries change.
                if (id == ColumnKeys.StringTable.GetString(29608)) {
                    return ColumnKeys.StringTable.GetString(34118);
                }

                if (id == ColumnKeys.StringTable.GetString(29664)) {
                    return ColumnKeys.StringTable.GetString(34126);
                }

                if (id == ColumnKeys.StringTable.GetString(29728)) {
                    return ColumnKeys.StringTable.GetString(34824);
                }

                if (id == ColumnKeys.StringTable.GetString(29790)) {
                    return ColumnKeys.StringTable.GetString(34832);
                }

                if (id == ColumnKeys.StringTable.GetString(29826)) {
                    return ColumnKeys.StringTable.GetString(34848);
                }

                // Index 29848 serves here as a key and, at the branch for key 31886, as a result.
                // An id equal to GetString(31886) therefore resolves to the same text this branch
                // compares against. Result 34856 is also returned for key 30686.
                if (id == ColumnKeys.StringTable.GetString(29848)) {
                    return ColumnKeys.StringTable.GetString(34856);
                }

                if (id == ColumnKeys.StringTable.GetString(29872)) {
                    return ColumnKeys.StringTable.GetString(34866);
                }

                if (id == ColumnKeys.StringTable.GetString(29900)) {
                    return ColumnKeys.StringTable.GetString(34882);
                }

                if (id == ColumnKeys.StringTable.GetString(29940)) {
                    return ColumnKeys.StringTable.GetString(34908);
                }

                if (id == ColumnKeys.StringTable.GetString(29992)) {
                    return ColumnKeys.StringTable.GetString(34936);
                }

                if (id == ColumnKeys.StringTable.GetString(30036)) {
                    return ColumnKeys.StringTable.GetString(34964);
                }

                if (id == ColumnKeys.StringTable.GetString(30076)) {
                    return ColumnKeys.StringTable.GetString(34992);
                }

                if (id == ColumnKeys.StringTable.GetString(30114)) {
                    return ColumnKeys.StringTable.GetString(35018);
                }

                if (id == ColumnKeys.StringTable.GetString(30168)) {
                    return ColumnKeys.StringTable.GetString(35046);
                }

                if (id == ColumnKeys.StringTable.GetString(30220)) {
                    return ColumnKeys.StringTable.GetString(35072);
                }

                if (id == ColumnKeys.StringTable.GetString(30290)) {
                    return ColumnKeys.StringTable.GetString(35102);
                }

                if (id == ColumnKeys.StringTable.GetString(30336)) {
                    return ColumnKeys.StringTable.GetString(35128);
                }

                if (id == ColumnKeys.StringTable.GetString(30406)) {
                    return ColumnKeys.StringTable.GetString(35158);
                }

                if (id == ColumnKeys.StringTable.GetString(30474)) {
                    return ColumnKeys.StringTable.GetString(35208);
                }

                if (id == ColumnKeys.StringTable.GetString(30550)) {
                    return ColumnKeys.StringTable.GetString(35256);
                }

                if (id == ColumnKeys.StringTable.GetString(30614)) {
                    return ColumnKeys.StringTable.GetString(35264);
                }

                // Shares result 34856 with the branch for key 29848.
                if (id == ColumnKeys.StringTable.GetString(30686)) {
                    return ColumnKeys.StringTable.GetString(34856);
                }

                if (id == ColumnKeys.StringTable.GetString(30766)) {
                    return ColumnKeys.StringTable.GetString(35278);
                }

                if (id == ColumnKeys.StringTable.GetString(30862)) {
                    return ColumnKeys.StringTable.GetString(35292);
                }

                if (id == ColumnKeys.StringTable.GetString(30958)) {
                    return ColumnKeys.StringTable.GetString(35308);
                }

                if (id == ColumnKeys.StringTable.GetString(31054)) {
                    return ColumnKeys.StringTable.GetString(35324);
                }

                if (id == ColumnKeys.StringTable.GetString(31138)) {
                    return ColumnKeys.StringTable.GetString(35342);
                }

                if (id == ColumnKeys.StringTable.GetString(31232)) {
                    return ColumnKeys.StringTable.GetString(35370);
                }

                if (id == ColumnKeys.StringTable.GetString(31326)) {
                    return ColumnKeys.StringTable.GetString(35398);
                }

                if (id == ColumnKeys.StringTable.GetString(31428)) {
                    return ColumnKeys.StringTable.GetString(35434);
                }

                if (id == ColumnKeys.StringTable.GetString(31524)) {
                    return ColumnKeys.StringTable.GetString(35464);
                }

                if (id == ColumnKeys.StringTable.GetString(31576)) {
                    return ColumnKeys.StringTable.GetString(35496);
                }

                if (id == ColumnKeys.StringTable.GetString(31628)) {
                    return ColumnKeys.StringTable.GetString(35650);
                }

                if (id == ColumnKeys.StringTable.GetString(31686)) {
                    return ColumnKeys.StringTable.GetString(35680);
                }

                if (id == ColumnKeys.StringTable.GetString(31728)) {
                    return ColumnKeys.StringTable.GetString(35694);
                }

                if (id == ColumnKeys.StringTable.GetString(31752)) {
                    return ColumnKeys.StringTable.GetString(35734);
                }

                if (id == ColumnKeys.StringTable.GetString(31818)) {
                    return ColumnKeys.StringTable.GetString(35762);
                }

                // The returned index 29848 is the same index used as a comparison key earlier in
                // the chain. The table lookup is the same either way, so both uses yield one
                // string.
                if (id == ColumnKeys.StringTable.GetString(31886)) {
                    return ColumnKeys.StringTable.GetString(29848);
                }

                if (id == ColumnKeys.StringTable.GetString(31926)) {
                    return ColumnKeys.StringTable.GetString(35856);
                }

                if (id == ColumnKeys.StringTable.GetString(31968)) {
                    return ColumnKeys.StringTable.GetString(35896);
                }

                // Returns a low table index, 2614, outside the main result band; the same holds
                // for index 1036 a few branches below.
                if (id == ColumnKeys.StringTable.GetString(32018)) {
                    return ColumnKeys.StringTable.GetString(2614);
                }

                if (id == ColumnKeys.StringTable.GetString(32076)) {
                    return ColumnKeys.StringTable.GetString(35918);
                }

                if (id == ColumnKeys.StringTable.GetString(32144)) {
                    return ColumnKeys.StringTable.GetString(35940);
                }

                if (id == ColumnKeys.StringTable.GetString(32210)) {
                    return ColumnKeys.StringTable.GetString(35962);
                }

                if (id == ColumnKeys.StringTable.GetString(32274)) {
                    return ColumnKeys.StringTable.GetString(35980);
                }

                if (id == ColumnKeys.StringTable.GetString(32332)) {
                    return ColumnKeys.StringTable.GetString(35992);
                }

                if (id == ColumnKeys.StringTable.GetString(32392)) {
                    return ColumnKeys.StringTable.GetString(36006);
                }

                if (id == ColumnKeys.StringTable.GetString(32442)) {
                    return ColumnKeys.StringTable.GetString(36028);
                }

                if (id == ColumnKeys.StringTable.GetString(32492)) {
                    return ColumnKeys.StringTable.GetString(36050);
                }

                if (id == ColumnKeys.StringTable.GetString(32536)) {
                    return ColumnKeys.StringTable.GetString(1036);
                }

                if (id == ColumnKeys.StringTable.GetString(32590)) {
                    return ColumnKeys.StringTable.GetString(36066);
                }

                if (id == ColumnKeys.StringTable.GetString(32648)) {
                    return ColumnKeys.StringTable.GetString(36098);
                }

                if (id == ColumnKeys.StringTable.GetString(32702)) {
                    return ColumnKeys.StringTable.GetString(36110);
                }

                if (id == ColumnKeys.StringTable.GetString(32758)) {
                    return ColumnKeys.StringTable.GetString(36124);
                }

                if (id == ColumnKeys.StringTable.GetString(32820)) {
                    return ColumnKeys.StringTable.GetString(36144);
                }

                if (id == ColumnKeys.StringTable.GetString(32878)) {
                    return ColumnKeys.StringTable.GetString(36160);
                }

                if (id == ColumnKeys.StringTable.GetString(32936)) {
                    return ColumnKeys.StringTable.GetString(36176);
                }

                if (id == ColumnKeys.StringTable.GetString(32992)) {
                    return ColumnKeys.StringTable.GetString(36190);
                }

                if (id == ColumnKeys.StringTable.GetString(33054)) {
                    return ColumnKeys.StringTable.GetString(36212);
                }

                if (id == ColumnKeys.StringTable.GetString(33108)) {
                    return ColumnKeys.StringTable.GetString(36224);
                }

                if (id == ColumnKeys.StringTable.GetString(33176)) {
                    return ColumnKeys.StringTable.GetString(36254);
                }

                if (id == ColumnKeys.StringTable.GetString(33250)) {
                    return ColumnKeys.StringTable.GetString(36290);
                }

                if (id == ColumnKeys.StringTable.GetString(33310)) {
                    return ColumnKeys.StringTable.GetString(36308);
                }

                if (id == ColumnKeys.StringTable.GetString(33362)) {
                    return ColumnKeys.StringTable.GetString(36338);
                }

                if (id == ColumnKeys.StringTable.GetString(33412)) {
                    return ColumnKeys.StringTable.GetString(36366);
                }

                // This branch and the next two map their keys explicitly to an empty string, the
                // same value an unmatched id gets. The difference is that a match here returns at
                // once and skips the comparisons that follow.
                if (id == ColumnKeys.StringTable.GetString(33464)) {
                    return string.Empty;
                }

                if (id == ColumnKeys.StringTable.GetString(33514)) {
                    return string.Empty;
                }

                if (id == ColumnKeys.StringTable.GetString(33562)) {
                    return string.Empty;
                }

                // The last two branches return low indexes, 322 and 172, rather than entries from
                // the main result band.
                if (id == ColumnKeys.StringTable.GetString(33612)) {
                    return ColumnKeys.StringTable.GetString(322);
                }

                // The final comparison: a match here costs 173 key lookups plus one result lookup,
                // the most any successful id costs.
                if (id == ColumnKeys.StringTable.GetString(33660)) {
                    return ColumnKeys.StringTable.GetString(172);
                }
            }

            // Reached for a null id, and for any id that matched none of the 173 keys. It returns
            // an empty string rather than null, so callers always receive a non-null value.
            return string.Empty;
        }

        /// <summary>
        /// NoInlining is also applied to the constructor, so the JIT never folds its body into the
        /// code that creates the provider.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppGridLocalizationProvider() {
            // Runs on every construction, before the new instance is returned to its creator, so
            // it always precedes any GetLocalizedString call on that instance. It is the only
            // statement in the constructor; any fields added later would be set after this call
            // unless they use initializers.
            Bootstrapper.Initialize();
        }
    }
}
