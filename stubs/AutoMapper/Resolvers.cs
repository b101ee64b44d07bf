// Stand-in for AutoMapper's static API (<= 4.2), written from this project's calls: converters, resolvers, ResolutionContext.
using System;

namespace AutoMapper
{
    /// <summary>
    /// What a type converter is given: the source value and the pair of types being mapped.
    /// </summary>
    public class ResolutionContext
    {
        internal ResolutionContext(object sourceValue, Type sourceType, object destinationValue, Type destinationType)
        {
            SourceValue = sourceValue;
            SourceType = sourceType;
            DestinationValue = destinationValue;
            DestinationType = destinationType;
        }

        public object SourceValue { get; private set; }
        public Type SourceType { get; private set; }
        public object DestinationValue { get; private set; }
        public Type DestinationType { get; private set; }

        public override string ToString()
        {
            return string.Format("Trying to map {0} to {1}.", SourceType.Name, DestinationType.Name);
        }
    }

    public interface ITypeConverter<TSource, TDestination>
    {
        TDestination Convert(ResolutionContext context);
    }

    public abstract class TypeConverter<TSource, TDestination> : ITypeConverter<TSource, TDestination>
    {
        public TDestination Convert(ResolutionContext context)
        {
            if (context.SourceValue != null && !(context.SourceValue is TSource))
            {
                throw new AutoMapperMappingException(string.Format("Value supplied is of type {0} but expected {1}.", context.SourceValue.GetType(), typeof(TSource)));
            }
            return ConvertCore(context.SourceValue == null ? default(TSource) : (TSource)context.SourceValue);
        }

        protected abstract TDestination ConvertCore(TSource source);
    }

    /// <summary>
    /// Gives a destination member its value from the source object (or from the member named with
    /// FromMember).
    /// </summary>
    public interface IValueResolver
    {
        object Resolve(object source);
    }

    public abstract class ValueResolver<TSource, TDestination> : IValueResolver
    {
        public object Resolve(object source)
        {
            if (source != null && !(source is TSource))
            {
                throw new AutoMapperMappingException(string.Format("Value supplied is of type {0} but expected {1}.", source.GetType(), typeof(TSource)));
            }
            return ResolveCore(source == null ? default(TSource) : (TSource)source);
        }

        protected abstract TDestination ResolveCore(TSource source);
    }
}
