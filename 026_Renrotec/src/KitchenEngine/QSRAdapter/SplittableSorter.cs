namespace Renrotec.KitchenEngine.QSRAdapter
{
    using System.Collections.Generic;
    using System.Linq;

    using Renrotec.DAL.DTO.OrderItems;

    /// <summary>
    /// The splittable sorter.
    /// </summary>
    public class SplittableSorter
    {
        /// <summary>
        /// The components.
        /// </summary>
        private readonly List<OrderItemComponent> components;

        /// <summary>
        /// The common bucket.
        /// </summary>
        private readonly List<OrderItemComponent> commonBucket;

        /// <summary>
        /// The left bucket.
        /// </summary>
        private readonly List<OrderItemComponent> leftBucket;

        /// <summary>
        /// The right bucket.
        /// </summary>
        private readonly List<OrderItemComponent> rightBucket;

        /// <summary>
        /// Gets Common.
        /// </summary>
        public List<OrderItemComponent> Common
        {
            get
            {
                return this.commonBucket;
            }
        }

        /// <summary>
        /// Gets Right.
        /// </summary>
        public List<OrderItemComponent> Right
        {
            get
            {
                return this.rightBucket;
            }
        }

        /// <summary>
        /// Gets Left.
        /// </summary>
        public List<OrderItemComponent> Left
        {
            get
            {
                return this.leftBucket;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplittableSorter"/> class.
        /// </summary>
        /// <param name="c">
        /// The c.
        /// </param>
        public SplittableSorter(IEnumerable<OrderItemComponent> c)
        {
            // Copies the input so later changes to the caller's sequence do not affect the
            // buckets.
            this.components = new List<OrderItemComponent>();
            this.components.AddRange(c);
            this.commonBucket = new List<OrderItemComponent>();
            this.leftBucket = new List<OrderItemComponent>();
            this.rightBucket = new List<OrderItemComponent>();

            // Add all common location components to common
            this.commonBucket.AddRange(
                this.GetListForLocation(PlacementLocationTag.Common));

            // Get the lists to pair from
            var list1 = this.GetListForLocation(PlacementLocationTag.Left);
            // Both lists are sorted by name, so pairing by index matches the n-th left with the
            // n-th right component.
            var list2 = this.GetListForLocation(PlacementLocationTag.Right);

            // Choose which list has more  
            if (list1.Count > list2.Count) 
            {

                //// Pair the components if they are the same
                //// Left list is larger so pair them with  right next. 
                for (var i = 0; i < list1.Count; i++)
                {
                    var left = list1[i];

                    // Example: left A,B,C and right A,D give common A, left B and C, and right D.
                    if (i < list2.Count)
                    {
                        var right = list2[i];
                        // Identical components on both halves are moved to common, keeping one
                        // copy for the whole item.
                        if (right.ComponentId == left.ComponentId)
                        {
                            // Add to common if the components are the same.
                        var newCommon1 = (OrderItemComponent)right.Clone();
                        newCommon1.PlacementLocation = PlacementLocationTag.Common;
                        this.commonBucket.Add(newCommon1);
                        
                        }
                        else
                        {
                            // Add left and right
                        var newComponent1 = (OrderItemComponent)left.Clone();
                        newComponent1.PlacementLocation = PlacementLocationTag.Left;
                            this.leftBucket.Add(newComponent1);

                        var newRight1 = (OrderItemComponent)right.Clone();
                        newRight1.PlacementLocation = PlacementLocationTag.Right;
                            this.rightBucket.Add(newRight1);
                    }
                    }
                    else
                    {
                        // If the left is longer, and the right is done, just add to the left.
                    var newComponent1 = (OrderItemComponent)left.Clone();
                    newComponent1.PlacementLocation = PlacementLocationTag.Left;
                        this.leftBucket.Add(newComponent1);
                    }
                }
            }
            else
            {
                //// Or if the right list is longer add the left
                for (var i = 0; i < list2.Count; i++)
                {
                    var right = list2[i];

                    // Example: left A,B and right A,C,D give common A, left B, right C and D.
                    if (i < list1.Count)
                    {
                        var left = list1[i];
                        if (right.ComponentId == left.ComponentId)
                        {
                            // Only the right clone is kept; the matching left entry is dropped
                            // since the whole item now holds it.
                            var newCommon2 = (OrderItemComponent)right.Clone();
                            newCommon2.PlacementLocation = PlacementLocationTag.Common;
                            this.commonBucket.Add(newCommon2);
                        }
                        else
                        {
                            // The components are not the same so add right list to right
                        var newRight2 = (OrderItemComponent)right.Clone();
                        newRight2.PlacementLocation = PlacementLocationTag.Right;
                            this.rightBucket.Add(newRight2);

                        // Add the left list to the left;
                        var newLeft2 = (OrderItemComponent)left.Clone();
                        newLeft2.PlacementLocation = PlacementLocationTag.Left;
                            this.leftBucket.Add(newLeft2);
                        }
                    }
                    else
                    {
                        // The left is done, but the right is not so append to the right.
                    var newCommon2 = (OrderItemComponent)right.Clone();
                    newCommon2.PlacementLocation = PlacementLocationTag.Right;
                    this.rightBucket.Add(newCommon2);
                    }
                }
            }
        }

        /// <summary>
        /// The sort.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<OrderItemComponent> Sort()
        {
            var components = new List<OrderItemComponent>();

            return components;
        }

        /// <summary>
        /// The get list for location.
        /// </summary>
        /// <param name="tag">
        /// The tag.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<OrderItemComponent> GetListForLocation(PlacementLocationTag tag)
        {
            // Returns clones, so changing bucket entries never alters the stored components.
            var res = new List<OrderItemComponent>();

            foreach (var c in this.components.Where(c => c.PlacementLocation == tag).OrderBy(c => c.Name))
            {
                res.Add((OrderItemComponent)c.Clone());
            }

            return res;
        }
    }
}
