/*
 * Picks out menu components and serving options that carry pricing overrides, and supplies helpers
 * for applying override values and comparing items by one projected property. The two filter
 * methods scan a list and keep the entries whose override collection holds at least one item. They
 * return null, not an empty list, when nothing qualifies, so callers must check for null. The
 * OverrideValue overloads let a non-null override replace a current value. LambdaEqualityComparer
 * treats two items as equal when a chosen property of each is equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutoMapper;
using MELVAVEL.Common;
using MELVAVEL.DAL;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.Games;
using MELVAVEL.DAL.Models.MenuItems;
using MELVAVEL.DAL.ViewModels.UIGuestLabels;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using MELVAVEL.DTOAdapter;
using StackExchange.Profiling;
using Melvavel.RenrotecAdapter_v_1_0;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    /// <summary>
    /// A basic RENROTEC Deploy Adapter which Serializes Sites to JSON.
    /// </summary>
    public partial class NewSiteJSONAdapter : IDeployAdapter<string>
    {
        /// <summary>
        /// A component qualifies only if it is non-null, its PricingOverrides wrapper is non-null
        /// and the inner PricingOverride collection is non-empty.
        /// </summary>
        private List<CollapsedComponent> GetMenuDefinitionComponentPricingOverride(List<CollapsedComponent> values)
        {
            List<CollapsedComponent> componentsWithOverrides = null;
            // pull comps if PricingOverrides exist return it in componentsWithOverrides list
            foreach (CollapsedComponent component in values)
            {
                if (component != null && component.PricingOverrides != null && !IsNullOrEmpty(component.PricingOverrides.PricingOverride))
                {
                    // The list is created only on the first match, so an input with no qualifying
                    // component yields null.
                    if (componentsWithOverrides == null)
                    {
                        componentsWithOverrides = new List<CollapsedComponent>();
                    }
                    componentsWithOverrides.Add(component);
                }
            }
            // Null here means no overrides were found, including when the input list is empty.
            return componentsWithOverrides;
        }

        private List<CollapsedServingOption> GetMenuDefinitionServingOptionPricingOverride(List<CollapsedServingOption> value)
        {
            List<CollapsedServingOption> servingOptionWithOverride = null;
            // pull servingOptions if PricingOverrides exist retun it in servingOptionWithOverride variable
            foreach (CollapsedServingOption sO in value)
            {
                // Unlike components, serving options hold their override collection directly, so a
                // single null-or-empty check is enough.
                if (sO != null && !IsNullOrEmpty(sO.PricingOverrides))
                {                    
                    if (servingOptionWithOverride == null)
                    {
                        servingOptionWithOverride = new List<CollapsedServingOption>();
                    }
                    servingOptionWithOverride.Add(sO);
                }
            }
            return servingOptionWithOverride;
            
        }

        /// <summary>
        /// For an ICollection, LINQ's Count() reads the Count property, so no enumeration happens.
        /// </summary>
        private bool IsNullOrEmpty<T>(ICollection<T> collection)
        {
            return collection == null || collection.Count() == 0;
        }

        
        /// <summary>
        /// For a non-nullable value type T, the null check is never true, so the override always
        /// wins. The nullable overloads below cover bool, decimal and int, where null must mean
        /// "keep the current value".
        /// </summary>
        private T OverrideValue<T>(T currentValue, T overrideValue)
        {
            if (overrideValue == null)
            {
                return currentValue;
            }
            return overrideValue;
        }

        private bool OverrideValue(bool currentValue, bool? overrideValue)
        {
            if (overrideValue == null)
            {
                return currentValue;
            }
            return overrideValue.Value;
        }

        private decimal OverrideValue(decimal currentValue, decimal? overrideValue)
        {
            if (overrideValue == null)
            {
                return currentValue;
            }
            return overrideValue.Value;
        }
    

        /// <summary>
        /// For example, OverrideValue(5, (int?)null) returns 5 and OverrideValue(5, 7) returns 7.
        /// </summary>
        private int OverrideValue(int currentValue, int? overrideValue)
        {
            if (overrideValue == null)
            {
                return currentValue;
            }
            return overrideValue.Value;
        }

        /// <summary>
        /// One logger is shared by every instance, keyed to the declaring type.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private class LambdaEqualityComparer<T, TProperty> : IEqualityComparer<T>
        {
            private Func<T, TProperty> _propertyAccessor;
            private IEqualityComparer<TProperty> _propertyEqualityComparer;

            public LambdaEqualityComparer(Func<T, TProperty> propertyAccessor)
            {
                _propertyAccessor = propertyAccessor;
                // The property values are compared with the default comparer for their type, so
                // reference-type properties use their own Equals override if they have one.
                _propertyEqualityComparer = EqualityComparer<TProperty>.Default;
            }

            public bool Equals(T x, T y)
            {
                return _propertyEqualityComparer.Equals(_propertyAccessor(x), _propertyAccessor(y));
            }

            public int GetHashCode(T obj)
            {
                // A null object or a null property hashes to 0. This matches Equals, because two
                // null properties compare equal under the default comparer.
                if (obj != null)
                {
                    TProperty property = _propertyAccessor(obj);
                    if (property != null)
                    {
                        return property.GetHashCode();
                    }
                }
                return 0;
            }
        }
    }
}
