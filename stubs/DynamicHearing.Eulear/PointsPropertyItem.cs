// Stand-in for the Eulear hearing-aid API: only what DORRAVEL.Models calls.
using System.Collections.Generic;
using DynamicHearing.Eulear.EulearApi.PropertyItems.PropertyItemIds.CAS;
using DynamicHearing.Eulear.Utilities;

namespace DynamicHearing.Eulear.EulearApi.PropertyItems
{
    /// <summary>
    /// A curve property item: its id and its points.
    /// </summary>
    public class PointsPropertyItem
    {
        public PointsPropertyItem(CasPropertyItemIds id, IEnumerable<Point2D> points)
        {
            Id = id;
            Points = points;
        }

        public CasPropertyItemIds Id { get; }

        public IEnumerable<Point2D> Points { get; }
    }
}
