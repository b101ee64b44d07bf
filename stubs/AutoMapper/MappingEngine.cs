// Stand-in for AutoMapper's static API (<= 4.2), written from this project's calls: the reflection mapper.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace AutoMapper
{
    /// <summary>
    /// Maps objects through the maps of one configuration: a converter when the map has one,
    /// otherwise member by member (configured rules first, then matching names, case-insensitive,
    /// with flattening such as Foo.Bar onto FooBar). Collections, enums, nullables and primitive
    /// types are converted element by element or by value.
    /// </summary>
    internal class MappingEngine : IMapper
    {
        private static readonly ConcurrentDictionary<Type, DestinationMember[]> DestinationMembers = new ConcurrentDictionary<Type, DestinationMember[]>();
        private static readonly ConcurrentDictionary<Type, MemberInfo[]> SourceMembers = new ConcurrentDictionary<Type, MemberInfo[]>();

        private readonly MapperConfiguration _configuration;

        public MappingEngine(MapperConfiguration configuration)
        {
            _configuration = configuration;
        }

        public TDestination Map<TDestination>(object source)
        {
            return (TDestination)Map(source, source == null ? typeof(object) : source.GetType(), typeof(TDestination), null, false, false);
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return (TDestination)Map(source, typeof(TSource), typeof(TDestination), null, false, false);
        }

        internal object Map(object source, Type sourceType, Type destinationType, object destination, bool disableCache, bool dynamic)
        {
            var context = new Context
            {
                Dynamic = dynamic,
                Cache = disableCache ? null : new Dictionary<Tuple<object, Type>, object>(new ReferenceKeyComparer())
            };
            if (dynamic && source != null)
            {
                var pairSource = source.GetType();
                if (FindTypeMap(pairSource, destinationType) == null && !IsCollection(destinationType) && !IsSimple(destinationType))
                {
                    _configuration.CreateTypeMap(pairSource, destinationType);
                }
            }
            return MapValue(source, sourceType, destinationType, destination, context);
        }

        private class Context
        {
            public bool Dynamic;
            public Dictionary<Tuple<object, Type>, object> Cache;
        }

        private object MapValue(object source, Type sourceType, Type destinationType, object destination, Context context)
        {
            var runtimeSourceType = source != null ? source.GetType() : sourceType;

            var typeMap = FindTypeMap(runtimeSourceType, destinationType) ?? FindTypeMap(sourceType, destinationType);
            if (typeMap != null)
            {
                return MapWithTypeMap(typeMap, source, runtimeSourceType, destinationType, destination, context);
            }

            var underlyingDestination = Nullable.GetUnderlyingType(destinationType);
            if (source == null)
            {
                if (IsCollection(destinationType) && destinationType != typeof(string))
                {
                    return destination != null && !destinationType.IsArray ? FillCollection(Enumerable.Empty<object>(), destination, destinationType, context) : CreateCollection(new object[0], typeof(object), destinationType, context);
                }
                return destinationType.IsValueType && underlyingDestination == null ? Activator.CreateInstance(destinationType) : null;
            }

            if (underlyingDestination != null)
            {
                return MapValue(source, runtimeSourceType, underlyingDestination, null, context);
            }

            if (destinationType.IsEnum)
            {
                return ToEnum(source, destinationType);
            }

            if (destinationType == typeof(string))
            {
                return source.ToString();
            }

            if (IsCollection(destinationType) && source is IEnumerable)
            {
                if (IsDictionary(destinationType) && IsDictionary(runtimeSourceType))
                {
                    return MapDictionary((IDictionary)source, destinationType, context);
                }
                var items = ((IEnumerable)source).Cast<object>();
                var sourceElementType = ElementType(runtimeSourceType);
                if (destination != null && !destinationType.IsArray && !IsReadOnly(destination))
                {
                    return FillCollection(items, destination, destinationType, context, sourceElementType);
                }
                return CreateCollection(items, sourceElementType, destinationType, context);
            }

            if (destinationType.IsAssignableFrom(runtimeSourceType))
            {
                return source;
            }

            object converted;
            if (TryConvert(source, runtimeSourceType, destinationType, out converted))
            {
                return converted;
            }

            if (context.Dynamic && !IsSimple(destinationType) && !IsSimple(runtimeSourceType))
            {
                typeMap = _configuration.CreateTypeMap(runtimeSourceType, destinationType);
                return MapWithTypeMap(typeMap, source, runtimeSourceType, destinationType, destination, context);
            }

            throw new AutoMapperMappingException(string.Format("Missing type map configuration or unsupported mapping. Mapping types: {0} -> {1}", runtimeSourceType.FullName, destinationType.FullName));
        }

        /// <summary>
        /// The map for the pair, or for a base class of the source (so that proxies derived from
        /// a mapped class use its map).
        /// </summary>
        private TypeMap FindTypeMap(Type sourceType, Type destinationType)
        {
            for (var type = sourceType; type != null && type != typeof(object); type = type.BaseType)
            {
                var typeMap = _configuration.FindTypeMap(type, destinationType);
                if (typeMap != null)
                {
                    return typeMap;
                }
            }
            return null;
        }

        private object MapWithTypeMap(TypeMap typeMap, object source, Type sourceType, Type destinationType, object destination, Context context)
        {
            if (typeMap.Converter != null)
            {
                return typeMap.Converter(new ResolutionContext(source, sourceType, destination, destinationType));
            }
            if (source == null)
            {
                return destinationType.IsValueType ? Activator.CreateInstance(destinationType) : null;
            }

            var cacheKey = Tuple.Create(source, destinationType);
            object cached;
            if (destination == null && context.Cache != null && !sourceType.IsValueType && context.Cache.TryGetValue(cacheKey, out cached))
            {
                return cached;
            }

            if (destination == null)
            {
                var createType = typeMap.DestinationType.IsAbstract || typeMap.DestinationType.IsInterface ? destinationType : typeMap.DestinationType;
                destination = Activator.CreateInstance(createType, true);
            }
            if (context.Cache != null && !sourceType.IsValueType)
            {
                context.Cache[cacheKey] = destination;
            }

            foreach (var member in GetDestinationMembers(destination.GetType()))
            {
                MemberRule rule;
                typeMap.Members.TryGetValue(member.Name, out rule);
                if (rule != null && rule.Ignored)
                {
                    continue;
                }

                object value;
                Type valueType;
                if (rule != null && rule.Resolver != null)
                {
                    var resolverSource = rule.FromMember != null ? rule.FromMember(source) : source;
                    value = rule.Resolver().Resolve(resolverSource);
                    valueType = value != null ? value.GetType() : typeof(object);
                }
                else if (rule != null && rule.MapFrom != null)
                {
                    value = rule.MapFrom(source);
                    valueType = value != null ? value.GetType() : typeof(object);
                }
                else if (!TryGetSourceValue(source, member.Name, out value, out valueType))
                {
                    if (rule == null || !rule.HasNullSubstitute)
                    {
                        continue;
                    }
                }

                if (value == null && rule != null && rule.HasNullSubstitute)
                {
                    value = rule.NullSubstitute;
                    valueType = value != null ? value.GetType() : typeof(object);
                }

                if (!member.CanWrite)
                {
                    var existing = member.GetValue(destination);
                    if (existing != null && value is IEnumerable && IsCollection(member.Type) && !IsReadOnly(existing))
                    {
                        FillCollection(((IEnumerable)value).Cast<object>(), existing, member.Type, context, ElementType(valueType));
                    }
                    continue;
                }

                // An exception thrown while a member is read, resolved, converted or set leaves
                // this method as it is, and a setter's exception arrives wrapped in
                // TargetInvocationException because it is called by reflection; AutoMapper instead
                // wraps failures in member mapping in an AutoMapperMappingException.
                member.SetValue(destination, MapValue(value, valueType, member.Type, null, context));
            }
            return destination;
        }

        /// <summary>
        /// The source value for a destination member name: a field of a data record, a property,
        /// field or Get method of that name, or a chain of them whose names join to it.
        /// </summary>
        private static bool TryGetSourceValue(object source, string name, out object value, out Type valueType)
        {
            value = null;
            valueType = typeof(object);

            var record = source as IDataRecord;
            if (record != null)
            {
                for (var i = 0; i < record.FieldCount; i++)
                {
                    if (string.Equals(record.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    {
                        var fieldValue = record.GetValue(i);
                        value = fieldValue == DBNull.Value ? null : fieldValue;
                        valueType = record.GetFieldType(i);
                        return true;
                    }
                }
            }

            var members = GetSourceMembers(source.GetType());
            foreach (var member in members)
            {
                if (string.Equals(SourceName(member), name, StringComparison.OrdinalIgnoreCase))
                {
                    value = ReadMember(member, source);
                    valueType = MemberType(member);
                    return true;
                }
            }

            foreach (var member in members)
            {
                var memberName = SourceName(member);
                if (name.Length > memberName.Length && name.StartsWith(memberName, StringComparison.OrdinalIgnoreCase)
                    && HasSourcePath(MemberType(member), name.Substring(memberName.Length)))
                {
                    var inner = ReadMember(member, source);
                    if (inner == null)
                    {
                        return true;
                    }
                    if (TryGetSourceValue(inner, name.Substring(memberName.Length), out value, out valueType))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool HasSourcePath(Type type, string name)
        {
            foreach (var member in GetSourceMembers(type))
            {
                var memberName = SourceName(member);
                if (string.Equals(memberName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (name.Length > memberName.Length && name.StartsWith(memberName, StringComparison.OrdinalIgnoreCase)
                    && HasSourcePath(MemberType(member), name.Substring(memberName.Length)))
                {
                    return true;
                }
            }
            return false;
        }

        private static MemberInfo[] GetSourceMembers(Type type)
        {
            return SourceMembers.GetOrAdd(type, t =>
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
                var properties = t.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0).Cast<MemberInfo>();
                var fields = t.GetFields(flags).Cast<MemberInfo>();
                var methods = t.GetMethods(flags).Where(m => !m.IsSpecialName && m.DeclaringType != typeof(object)
                    && m.ReturnType != typeof(void) && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition
                    && m.Name.StartsWith("Get", StringComparison.Ordinal) && m.Name.Length > 3).Cast<MemberInfo>();
                return properties.Concat(fields).Concat(methods).ToArray();
            });
        }

        private static string SourceName(MemberInfo member)
        {
            return member is MethodInfo ? member.Name.Substring(3) : member.Name;
        }

        private static Type MemberType(MemberInfo member)
        {
            var property = member as PropertyInfo;
            if (property != null)
            {
                return property.PropertyType;
            }
            var field = member as FieldInfo;
            return field != null ? field.FieldType : ((MethodInfo)member).ReturnType;
        }

        private static object ReadMember(MemberInfo member, object source)
        {
            var property = member as PropertyInfo;
            if (property != null)
            {
                return property.GetValue(source, null);
            }
            var field = member as FieldInfo;
            return field != null ? field.GetValue(source) : ((MethodInfo)member).Invoke(source, null);
        }

        private class DestinationMember
        {
            public string Name;
            public Type Type;
            public bool CanWrite;
            public Func<object, object> GetValue;
            public Action<object, object> SetValue;
        }

        private static DestinationMember[] GetDestinationMembers(Type type)
        {
            return DestinationMembers.GetOrAdd(type, t =>
            {
                var list = new List<DestinationMember>();
                foreach (var property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.GetIndexParameters().Length > 0)
                    {
                        continue;
                    }
                    var setter = property.GetSetMethod(true) ?? property.DeclaringType.GetProperty(property.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.GetSetMethod(true);
                    list.Add(new DestinationMember
                    {
                        Name = property.Name,
                        Type = property.PropertyType,
                        CanWrite = setter != null,
                        GetValue = o => property.CanRead ? property.GetValue(o, null) : null,
                        SetValue = (o, v) => setter.Invoke(o, new[] { v })
                    });
                }
                foreach (var field in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    list.Add(new DestinationMember
                    {
                        Name = field.Name,
                        Type = field.FieldType,
                        CanWrite = !field.IsInitOnly,
                        GetValue = o => field.GetValue(o),
                        SetValue = (o, v) => field.SetValue(o, v)
                    });
                }
                return list.ToArray();
            });
        }

        private static bool IsCollection(Type type)
        {
            return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        private static bool IsDictionary(Type type)
        {
            return typeof(IDictionary).IsAssignableFrom(type) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>));
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(object);
        }

        private static bool IsReadOnly(object collection)
        {
            var list = collection as IList;
            if (list != null)
            {
                return list.IsReadOnly || list.IsFixedSize;
            }
            var property = collection.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))?.GetProperty("IsReadOnly");
            return property != null && (bool)property.GetValue(collection, null);
        }

        private static Type ElementType(Type enumerableType)
        {
            if (enumerableType.IsArray)
            {
                return enumerableType.GetElementType();
            }
            if (enumerableType.IsGenericType && enumerableType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                return enumerableType.GetGenericArguments()[0];
            }
            var enumerable = enumerableType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable != null ? enumerable.GetGenericArguments()[0] : typeof(object);
        }

        private object CreateCollection(IEnumerable<object> items, Type sourceElementType, Type destinationType, Context context)
        {
            var elementType = ElementType(destinationType);
            var mapped = items.Select(item => MapValue(item, sourceElementType, elementType, null, context)).ToList();

            if (destinationType.IsArray)
            {
                var array = Array.CreateInstance(elementType, mapped.Count);
                for (var i = 0; i < mapped.Count; i++)
                {
                    array.SetValue(mapped[i], i);
                }
                return array;
            }

            Type createType = destinationType;
            if (destinationType.IsInterface || destinationType.IsAbstract)
            {
                createType = destinationType.IsGenericType && destinationType.GetGenericTypeDefinition() == typeof(ISet<>)
                    ? typeof(HashSet<>).MakeGenericType(elementType)
                    : typeof(List<>).MakeGenericType(elementType);
            }
            var collection = Activator.CreateInstance(createType, true);
            AddAll(collection, mapped, elementType);
            return collection;
        }

        private object FillCollection(IEnumerable<object> items, object destination, Type destinationType, Context context, Type sourceElementType = null)
        {
            var elementType = ElementType(destination.GetType());
            var mapped = items.Select(item => MapValue(item, sourceElementType ?? typeof(object), elementType, null, context)).ToList();
            var list = destination as IList;
            if (list != null)
            {
                list.Clear();
            }
            else
            {
                destination.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(destination, null);
            }
            AddAll(destination, mapped, elementType);
            return destination;
        }

        private static void AddAll(object collection, List<object> items, Type elementType)
        {
            var list = collection as IList;
            if (list != null)
            {
                foreach (var item in items)
                {
                    list.Add(item);
                }
                return;
            }
            var add = typeof(ICollection<>).MakeGenericType(elementType).GetMethod("Add");
            if (!add.DeclaringType.IsInstanceOfType(collection))
            {
                add = collection.GetType().GetMethod("Add", new[] { elementType });
            }
            foreach (var item in items)
            {
                add.Invoke(collection, new[] { item });
            }
        }

        private object MapDictionary(IDictionary source, Type destinationType, Context context)
        {
            var dictionaryInterface = destinationType.IsGenericType && destinationType.GetGenericTypeDefinition() == typeof(IDictionary<,>)
                ? destinationType
                : destinationType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            var keyType = dictionaryInterface != null ? dictionaryInterface.GetGenericArguments()[0] : typeof(object);
            var valueType = dictionaryInterface != null ? dictionaryInterface.GetGenericArguments()[1] : typeof(object);
            var createType = destinationType.IsInterface || destinationType.IsAbstract
                ? (dictionaryInterface != null ? typeof(Dictionary<,>).MakeGenericType(keyType, valueType) : typeof(Hashtable))
                : destinationType;
            var destination = (IDictionary)Activator.CreateInstance(createType, true);
            foreach (DictionaryEntry entry in source)
            {
                destination.Add(MapValue(entry.Key, typeof(object), keyType, null, context), MapValue(entry.Value, typeof(object), valueType, null, context));
            }
            return destination;
        }

        private static object ToEnum(object source, Type enumType)
        {
            var text = source as string;
            if (text != null)
            {
                return Enum.Parse(enumType, text, true);
            }
            if (source.GetType().IsEnum)
            {
                var name = Enum.GetName(source.GetType(), source);
                if (name != null && Enum.GetNames(enumType).Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                {
                    return Enum.Parse(enumType, name, true);
                }
                return Enum.ToObject(enumType, Convert.ChangeType(source, Enum.GetUnderlyingType(source.GetType()), CultureInfo.InvariantCulture));
            }
            return Enum.ToObject(enumType, source);
        }

        private static bool TryConvert(object source, Type sourceType, Type destinationType, out object result)
        {
            result = null;
            var converter = TypeDescriptor.GetConverter(destinationType);
            if (converter.CanConvertFrom(sourceType))
            {
                result = converter.ConvertFrom(null, CultureInfo.CurrentCulture, source);
                return true;
            }
            converter = TypeDescriptor.GetConverter(sourceType);
            if (converter.CanConvertTo(destinationType))
            {
                result = converter.ConvertTo(null, CultureInfo.CurrentCulture, source, destinationType);
                return true;
            }
            if (source is IConvertible && typeof(IConvertible).IsAssignableFrom(destinationType))
            {
                result = sourceType.IsEnum
                    ? Convert.ChangeType(Convert.ChangeType(source, Enum.GetUnderlyingType(sourceType), CultureInfo.InvariantCulture), destinationType, CultureInfo.CurrentCulture)
                    : Convert.ChangeType(source, destinationType, CultureInfo.CurrentCulture);
                return true;
            }
            var op = destinationType.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(sourceType.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == destinationType
                    && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(sourceType));
            if (op != null)
            {
                result = op.Invoke(null, new[] { source });
                return true;
            }
            return false;
        }

        private class ReferenceKeyComparer : IEqualityComparer<Tuple<object, Type>>
        {
            public bool Equals(Tuple<object, Type> x, Tuple<object, Type> y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && x.Item2 == y.Item2;
            }

            public int GetHashCode(Tuple<object, Type> obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.Item1) ^ obj.Item2.GetHashCode();
            }
        }
    }
}
