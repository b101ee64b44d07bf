/*
 * Describes one change to an order item's component (added, removed, extra, serving option and so
 * on) together with how many times it applies. MergeList folds one list of these changes into
 * another, summing counts for entries that share a component and an action. It then zeroes any
 * removal that has a matching addition. Equality and hashing look only at the component id.
 */
namespace Renrotec.KitchenEngine.QSRAdapter
{
    using DAL.DTO.OrderItems;
    using QSRLibrary.Data;
    using System;
    using System.Collections.Generic;
    using System.Linq;


    public sealed class QSRItemComponent : ICloneable
    {
        public OrderItemComponent Component { get; set; }
        public ComponentAction Action { get; set; }
        public int Count { get; set; }

        //Overrides
        public override bool Equals(object obj)
        {
            // The action is ignored, so an Added and a Removed entry for the same component
            // compare as equal.
            var componentToCopare = obj as QSRItemComponent;

            if (componentToCopare == null)
                return false;

            return this.Component.ComponentId == componentToCopare.Component.ComponentId;
        }

        public override int GetHashCode()
        {
            // The hash comes from ComponentId, matching Equals, so entries that are Equal hash the
            // same even when they hold different Component instances.
            return this.Component.ComponentId.GetHashCode();
        }

        /// <summary>
        /// Added and Extra both print as "+", and Modified or any other action prints as "?".
        /// </summary>
        public string GetActionString()
        {
            var actionString = "?";

            switch (Action)
            {
                case ComponentAction.Added: actionString = "+";
                    break;

                case ComponentAction.Removed: actionString = "no";
                    break;

                case ComponentAction.Extra: actionString = "+";
                    break;

                case ComponentAction.HasServingOption: actionString = "^";
                    break;

                case ComponentAction.BYO: actionString = " ";
                    break;

                default:
                    break;
            }

            return actionString;
        }

        /// <summary>
        /// The dest list is changed in place and also returned. Source entries with no match are
        /// added as the same objects, so later count increments also change them in source.
        /// Modified and BYO entries in source are not merged. Example: dest holds Added cheese with
        /// count 1 and source holds Added cheese with count 2; the result holds one Added cheese
        /// entry with count 3.
        /// </summary>
        public static List<QSRItemComponent> MergeList(List<QSRItemComponent> dest, List<QSRItemComponent> source)
        {
            if (dest == null)
                throw new NullReferenceException("dest");

            if (source == null)
                throw new NullReferenceException("source");

            /// Serving Options
            foreach (var x in source.Where(x => x.Action == ComponentAction.HasServingOption))
            {
                // Serving options match on both ComponentId and Action, so they only add their
                // count to an existing serving option entry for that component.
                if (dest.Exists(c => c.Component.ComponentId == x.Component.ComponentId && c.Action == ComponentAction.HasServingOption))
                    dest.Find(c => c.Component.ComponentId == x.Component.ComponentId && c.Action == ComponentAction.HasServingOption).Count += x.Count;
                else
                    dest.Add(x);
            }

            /// Added Components
            foreach (var x in source.Where(x => x.Action == ComponentAction.Added))
            {
                // Every matching dest entry gets the source count, unlike serving options, where
                // only the first match is updated.
                if (dest.Exists(c => c.Component.ComponentId == x.Component.ComponentId && c.Action == ComponentAction.Added))
                {
                    foreach (var item in dest.FindAll(c => c.Component.ComponentId == x.Component.ComponentId && c.Action == ComponentAction.Added))
                    {
                        item.Count += x.Count;
                    }
                }
                else
                    dest.Add(x);
            }

            /// Removed Components
            foreach (var x in source.Where(x => x.Action == ComponentAction.Removed))
            {
                // Removed entries merge the same way, matched on component id and the Removed
                // action.
                if (dest.Exists(c => c.Component.ComponentId == x.Component.ComponentId && c.Action == ComponentAction.Removed))
                {
                    foreach (var item in dest.FindAll(c => c.Component.ComponentId == x.Component.ComponentId && c.Action == ComponentAction.Removed))
                    {
                        item.Count += x.Count;
                    }
                }
                else
                    dest.Add(x);
            }

            /// Extra Components
            foreach (var x in source.Where(x => x.Action == ComponentAction.Extra))
            {
                // Extra entries merge the same way, matched on component id and the Extra action.
                if (dest.Exists(c => c.Component.ComponentId == x.Component.ComponentId && c.Action == ComponentAction.Extra))
                {
                    foreach (var item in dest.FindAll(c => c.Component.ComponentId == x.Component.ComponentId && c.Action == ComponentAction.Extra))
                    {
                        item.Count += x.Count;
                    }
                }
                else
                    dest.Add(x);
            }
            /// Combine Added with Removed
            CombineAddedWithRemoved(dest);

            return dest;
        }

        /// <summary>
        /// A Removed entry whose component also has an Added entry gets count 0 but stays in the
        /// list. Example: Added onion with count 1 and Removed onion with count 2 leave the removal
        /// at count 0 and the addition at count 1.
        /// </summary>
        public static void CombineAddedWithRemoved(List<QSRItemComponent> list)
        {
            var addedList = list.Where(c => c.Action == QSRItemComponent.ComponentAction.Added);
            var removedList = list.Where(c => c.Action == QSRItemComponent.ComponentAction.Removed).ToList();

            foreach (var a in addedList)
            {
                foreach (var r in removedList.Where(r => r.Component.ComponentId == a.Component.ComponentId))
                {
                    r.Count = 0;
                }
            }
        }

        #region [ ICloneable ]
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares the same Component object and
        /// only Action and Count are independent.
        /// </summary>
        public object Clone()
        {
            return (this.MemberwiseClone() as QSRItemComponent);
        }
        #endregion

        public enum ComponentAction
        {
            Removed,
            Added,
            Extra,
            Modified,
            HasServingOption,
            BYO
        }
    }



    public sealed class ComponentGroupingInfo
    {
        public Guid ComponentId;
        public PlacementLocationTag PlacementLocation;
        public int Count;
        public int DisplayCount;
    }
}
