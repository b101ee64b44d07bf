// Stand-in for AutoMapper's static API (<= 4.2), written from this project's calls: configurations, profiles, IMapper.
using System;
using System.Collections.Concurrent;

namespace AutoMapper
{
    public interface IMapperConfiguration
    {
        IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>();
        void AddProfile(Profile profile);
        void AddProfile<TProfile>() where TProfile : Profile, new();
    }

    public interface IMapper
    {
        TDestination Map<TDestination>(object source);
        TDestination Map<TSource, TDestination>(TSource source);
    }

    /// <summary>
    /// A set of maps keyed by source and destination type; a later CreateMap for the same pair
    /// replaces the earlier map.
    /// </summary>
    public class MapperConfiguration : IMapperConfiguration
    {
        private readonly ConcurrentDictionary<Tuple<Type, Type>, TypeMap> _typeMaps = new ConcurrentDictionary<Tuple<Type, Type>, TypeMap>();

        internal MapperConfiguration()
        {
        }

        public MapperConfiguration(Action<IMapperConfiguration> configure)
        {
            configure(this);
        }

        public IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            var typeMap = new TypeMap(typeof(TSource), typeof(TDestination));
            _typeMaps[Tuple.Create(typeof(TSource), typeof(TDestination))] = typeMap;
            return new MappingExpression<TSource, TDestination>(this, typeMap);
        }

        public void AddProfile(Profile profile)
        {
            profile.Initialize(this);
        }

        public void AddProfile<TProfile>() where TProfile : Profile, new()
        {
            AddProfile(new TProfile());
        }

        public IMapper CreateMapper()
        {
            return new MappingEngine(this);
        }

        internal TypeMap FindTypeMap(Type sourceType, Type destinationType)
        {
            TypeMap typeMap;
            _typeMaps.TryGetValue(Tuple.Create(sourceType, destinationType), out typeMap);
            return typeMap;
        }

        internal TypeMap CreateTypeMap(Type sourceType, Type destinationType)
        {
            return _typeMaps.GetOrAdd(Tuple.Create(sourceType, destinationType), pair => new TypeMap(sourceType, destinationType));
        }
    }

    /// <summary>
    /// Groups maps; Configure runs when the profile is added to a configuration, and CreateMap
    /// inside it registers on that configuration.
    /// </summary>
    public abstract class Profile
    {
        private IMapperConfiguration _configuration;

        protected virtual void Configure()
        {
        }

        protected IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            return _configuration.CreateMap<TSource, TDestination>();
        }

        internal void Initialize(IMapperConfiguration configuration)
        {
            _configuration = configuration;
            Configure();
        }
    }

    public interface IMappingOperationOptions
    {
        bool DisableCache { get; set; }
    }

    public interface IMappingOperationOptions<TSource, TDestination> : IMappingOperationOptions
    {
    }

    internal class MappingOperationOptions<TSource, TDestination> : IMappingOperationOptions<TSource, TDestination>
    {
        public bool DisableCache { get; set; }
    }

    public class AutoMapperMappingException : Exception
    {
        public AutoMapperMappingException(string message) : base(message)
        {
        }

        public AutoMapperMappingException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
