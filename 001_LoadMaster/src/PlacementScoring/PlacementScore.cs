/*
 * Holds one candidate placement of a package in a container, together with its stack layers, and
 * measures how well those layers fill the container. The constructor keeps the best floor-area
 * ratio and the best height ratio across all layers. CompareScore orders candidates by a score
 * that is set later.
 */
using System;
using CargoRules;
using LoadMaster.Compute.BaseType;
using TypeCollections;

namespace PlacementScoring
{
    internal class PlacementScore : IComparable
    {
        private readonly float heightFillRatio;
        /// <summary>
        /// Stays 0 until SetScore is called.
        /// </summary>
        private float score;
        private readonly Container container;
        private readonly Package package;
        private readonly StackLayerList placements;
        private readonly float areaFillRatio;

        internal PlacementScore(Container c, Package p, StackLayerList layers)
        {
            container = c;
            package = p;
            placements = layers;
            areaFillRatio = 0;
            heightFillRatio = 0;
            foreach (StackLayer layer in GetPlacements())
            {
                // Divides each layer's area by the container floor and keeps the largest ratio.
                areaFillRatio = Math.Max(GetAreaFillRatio(), layer.GetArea() / (c.ContainerLength * c.ContainerWidth));
                // Counts the whole layers of this height that fit within HeightForUse. Example:
                // 2600 usable height with 800-high layers fits 3, giving 2400/2600, about 0.92.
                heightFillRatio = Math.Max(heightFillRatio, (int)(c.HeightForUse / layer.GetHeight() + 0.0001f) * layer.GetHeight() / c.HeightForUse);
            }
        }

        internal float GetScore()
        {
            return score;
        }

        internal void SetScore(float value)
        {
            score = value;
        }

        internal Container GetContainer()
        {
            return container;
        }

        internal Package GetPackage()
        {
            return package;
        }

        internal StackLayerList GetPlacements()
        {
            return placements;
        }

        internal float GetAreaFillRatio()
        {
            return areaFillRatio;
        }

        int IComparable.CompareTo(object other)
        {
            return CompareScore((PlacementScore)other);
        }

        public int CompareScore(PlacementScore other)
        {
            // Scores within 0.0001 of each other compare as equal.
            float diff = GetScore() - other.GetScore();
            if (diff > 0.0001f)
            {
                return 1;
            }
            if (diff < -0.0001f)
            {
                return -1;
            }
            return 0;
        }
    }
}
