/*
 * Holds candidate layers, sorts them tallest first through a negated-height key, and applies each
 * layer's stacking limit for a given space.
 */
using System;
using System.Collections.Generic;
using CargoRules;
using LoadMaster.Compute.BaseType;
namespace TypeCollections
{
	internal class StackLayerList : List<StackLayer>
	{
		internal void SortByNegativeHeight()
		{
			foreach (StackLayer layer in this)
			{
				layer.SetSortKey(-layer.GetHeight());
			}
			base.Sort();
		}

		internal void LimitMaxLayers(Volume space)
		{
			foreach (StackLayer layer in this)
			{
				layer.LimitMaxLayer(space);
			}
		}
	}
}
