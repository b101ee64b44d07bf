// Stand-in for AutoMapper's static API (<= 4.2), written from this project's calls: the fluent map configuration.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace AutoMapper
{
    public interface IMappingExpression<TSource, TDestination>
    {
        IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember, Action<IMemberConfigurationExpression<TSource>> memberOptions);
        void ConvertUsing(ITypeConverter<TSource, TDestination> converter);
        void ConvertUsing<TTypeConverter>() where TTypeConverter : ITypeConverter<TSource, TDestination>;
        IMappingExpression<TDestination, TSource> ReverseMap();
    }

    public interface IMemberConfigurationExpression<TSource>
    {
        void MapFrom<TMember>(Func<TSource, TMember> sourceMember);
        void Ignore();
        IResolutionExpression<TSource> ResolveUsing(IValueResolver valueResolver);
        IResolutionExpression<TSource> ResolveUsing<TValueResolver>() where TValueResolver : IValueResolver;
        void NullSubstitute(object nullSubstitute);
    }

    public interface IResolutionExpression<TSource>
    {
        void FromMember(Func<TSource, object> sourceMember);
    }

    /// <summary>
    /// One map between a source and a destination type: either a whole-object converter, or the
    /// member rules that differ from matching by name.
    /// </summary>
    internal class TypeMap
    {
        public TypeMap(Type sourceType, Type destinationType)
        {
            SourceType = sourceType;
            DestinationType = destinationType;
            Members = new Dictionary<string, MemberRule>(StringComparer.OrdinalIgnoreCase);
        }

        public Type SourceType { get; private set; }
        public Type DestinationType { get; private set; }
        public Dictionary<string, MemberRule> Members { get; private set; }
        public Func<ResolutionContext, object> Converter { get; set; }
    }

    internal class MemberRule
    {
        public bool Ignored;
        public Func<object, object> MapFrom;
        public Func<IValueResolver> Resolver;
        public Func<object, object> FromMember;
        public bool HasNullSubstitute;
        public object NullSubstitute;
    }

    internal class MappingExpression<TSource, TDestination> : IMappingExpression<TSource, TDestination>
    {
        private readonly MapperConfiguration _configuration;
        private readonly TypeMap _typeMap;

        public MappingExpression(MapperConfiguration configuration, TypeMap typeMap)
        {
            _configuration = configuration;
            _typeMap = typeMap;
        }

        public IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember, Action<IMemberConfigurationExpression<TSource>> memberOptions)
        {
            var body = destinationMember.Body;
            while (body is UnaryExpression)
            {
                body = ((UnaryExpression)body).Operand;
            }
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("Custom configuration for members is only supported for top-level individual members on a type.");
            }
            MemberRule rule;
            if (!_typeMap.Members.TryGetValue(member.Member.Name, out rule))
            {
                rule = new MemberRule();
                _typeMap.Members[member.Member.Name] = rule;
            }
            memberOptions(new MemberConfigurationExpression<TSource>(rule));
            return this;
        }

        public void ConvertUsing(ITypeConverter<TSource, TDestination> converter)
        {
            _typeMap.Converter = context => converter.Convert(context);
        }

        public void ConvertUsing<TTypeConverter>() where TTypeConverter : ITypeConverter<TSource, TDestination>
        {
            _typeMap.Converter = context => ((ITypeConverter<TSource, TDestination>)Activator.CreateInstance(typeof(TTypeConverter), true)).Convert(context);
        }

        public IMappingExpression<TDestination, TSource> ReverseMap()
        {
            return _configuration.CreateMap<TDestination, TSource>();
        }
    }

    internal class MemberConfigurationExpression<TSource> : IMemberConfigurationExpression<TSource>, IResolutionExpression<TSource>
    {
        private readonly MemberRule _rule;

        public MemberConfigurationExpression(MemberRule rule)
        {
            _rule = rule;
        }

        /// <summary>
        /// A null met on the way through the source expression gives a null value, not an
        /// exception.
        /// </summary>
        public void MapFrom<TMember>(Func<TSource, TMember> sourceMember)
        {
            _rule.MapFrom = source =>
            {
                try
                {
                    return sourceMember((TSource)source);
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            };
        }

        public void Ignore()
        {
            _rule.Ignored = true;
        }

        public IResolutionExpression<TSource> ResolveUsing(IValueResolver valueResolver)
        {
            _rule.Resolver = () => valueResolver;
            return this;
        }

        public IResolutionExpression<TSource> ResolveUsing<TValueResolver>() where TValueResolver : IValueResolver
        {
            _rule.Resolver = () => (IValueResolver)Activator.CreateInstance(typeof(TValueResolver), true);
            return this;
        }

        public void NullSubstitute(object nullSubstitute)
        {
            _rule.HasNullSubstitute = true;
            _rule.NullSubstitute = nullSubstitute;
        }

        public void FromMember(Func<TSource, object> sourceMember)
        {
            _rule.FromMember = source =>
            {
                try
                {
                    return sourceMember((TSource)source);
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            };
        }
    }
}
