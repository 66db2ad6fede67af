using System;
using System.Collections.Generic;
using LoadMaster.Compute.BaseType;

namespace PalletLoadPlanning
{
	internal partial class LoadPlanner
	{
		/// <summary>
		/// Packs the packages LoadVolume was not given (the loose, non pallet-built ones) into the
		/// free spaces the sections leave. Their quantities go down in place, and rest is left
		/// holding what is still unplaced.
		/// </summary>
		private void UntrackedPackage(ref IEnumerable<Package> rest, SectionList sections, ref float weightRest)
		{
			PackageList packages = new PackageList(rest);
			packages.SortBySequenceAndSize();
			for (int i = 0; i < sections.Count; i++)
			{
				// Packed on copies, so a section is replaced only when something went into it.
				VolumeList spaces = sections[i].Acompanys.Clone();
				BlockList blocks = sections[i].InnerBlocks.Clone();
				BlockList packed = VolumeFilling.LoadPlanner.PackPackages(ref spaces, ref packages, ref blocks, ref weightRest, true, 7, false);
				if (packed.Count > 0)
				{
					sections[i] = new Section(blocks, sections[i].Resident, spaces, SectionDir.Z);
				}
			}
			rest = packages.GetAvailablePackages();
		}

		/// <summary>
		/// Once a sequence is fully loaded, the next waiting sequence is packed into the free spaces
		/// the sections leave within the last CombineDepth, so it starts in their tail rather than
		/// behind it. Quantities go down in place on the packages.
		/// </summary>
		private void RemainedOrderDeal(ref SectionList sections, ref PackageList packages, ref float weightRest, Volume volRest)
		{
			// The sections are laid end to end from volRest.ZPos, so the tail starts CombineDepth
			// before their end.
			float tailStart = volRest.ZPos + sections.TotalLength - _loadingOption.CombineDepth;
			// Every higher sequence is used up by now, so the highest order still in stock is the
			// next one.
			PackageList waiting = packages.GetPackagesBySequence(packages.MaxOrder);
			waiting.SortBySequenceAndSize();
			for (int i = 0; i < sections.Count; i++)
			{
				// Only the part of each free space behind the tail start is offered, as in
				// SectionPacker's FillUpTail.
				VolumeList spaces = new VolumeList();
				foreach (Volume space in sections[i].Acompanys)
				{
					if (!space.IsConsumed() && space.ZEnd > tailStart)
					{
						Volume part = space.Clone();
						part.ZPos = Math.Max(space.ZPos, tailStart);
						part.ZSize = space.ZEnd - part.ZPos;
						spaces.Add(part);
					}
				}
				BlockList blocks = sections[i].InnerBlocks.Clone();
				BlockList packed = VolumeFilling.LoadPlanner.PackPackages(ref spaces, ref waiting, ref blocks, ref weightRest, true, 7, false);
				if (packed.Count > 0)
				{
					sections[i] = new Section(blocks, sections[i].Resident, spaces, SectionDir.Z);
				}
			}
		}
	}
}
