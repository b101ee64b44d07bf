// Stand-in for AutoMapper's static API (<= 4.2), written from this project's calls: the static Mapper.
using System;

namespace AutoMapper
{
    /// <summary>
    /// The process-wide configuration and the mapping calls made against it.
    /// </summary>
    public static class Mapper
    {
        private static MapperConfiguration _configuration = new MapperConfiguration();

        public static IMapperConfiguration Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Replaces the whole static configuration; maps created before the call are dropped.
        /// </summary>
        public static void Initialize(Action<IMapperConfiguration> action)
        {
            var configuration = new MapperConfiguration();
            _configuration = configuration;
            action(configuration);
        }

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            return _configuration.CreateMap<TSource, TDestination>();
        }

        public static TDestination Map<TDestination>(object source)
        {
            return Engine.Map<TDestination>(source);
        }

        public static TDestination Map<TDestination>(object source, Action<IMappingOperationOptions> opts)
        {
            var options = new MappingOperationOptions<object, TDestination>();
            opts(options);
            return (TDestination)Engine.Map(source, source == null ? typeof(object) : source.GetType(), typeof(TDestination), null, options.DisableCache, false);
        }

        public static TDestination Map<TSource, TDestination>(TSource source)
        {
            return Engine.Map<TSource, TDestination>(source);
        }

        public static TDestination Map<TSource, TDestination>(TSource source, Action<IMappingOperationOptions<TSource, TDestination>> opts)
        {
            var options = new MappingOperationOptions<TSource, TDestination>();
            opts(options);
            return (TDestination)Engine.Map(source, typeof(TSource), typeof(TDestination), null, options.DisableCache, false);
        }

        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return (TDestination)Engine.Map(source, typeof(TSource), typeof(TDestination), destination, false, false);
        }

        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination, Action<IMappingOperationOptions<TSource, TDestination>> opts)
        {
            var options = new MappingOperationOptions<TSource, TDestination>();
            opts(options);
            return (TDestination)Engine.Map(source, typeof(TSource), typeof(TDestination), destination, options.DisableCache, false);
        }

        /// <summary>
        /// Maps by member name, creating the map for the pair (and for nested pairs) when none was
        /// configured.
        /// </summary>
        public static TDestination DynamicMap<TSource, TDestination>(TSource source)
        {
            return (TDestination)Engine.Map(source, typeof(TSource), typeof(TDestination), null, false, true);
        }

        /// <summary>
        /// Each read builds a new engine over the current configuration, so nothing an engine keeps
        /// lasts from one Map call to the next; AutoMapper's own static Mapper reuses one engine.
        /// </summary>
        private static MappingEngine Engine
        {
            get { return new MappingEngine(_configuration); }
        }
    }
}
