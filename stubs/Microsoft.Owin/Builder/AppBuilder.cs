// Stand-in for Owin.Builder.AppBuilder (Microsoft.Owin): chains OWIN middleware into one application delegate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Owin.Builder
{
    public class AppBuilder : IAppBuilder
    {
        private readonly List<Func<AppFunc, AppFunc>> _middleware = new List<Func<AppFunc, AppFunc>>();

        public AppBuilder()
            : this(new Dictionary<string, object>(StringComparer.Ordinal))
        {
        }

        private AppBuilder(IDictionary<string, object> properties)
        {
            Properties = properties;
        }

        public IDictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// Takes a Func&lt;AppFunc, AppFunc&gt;, or a middleware type whose constructor takes the next
        /// AppFunc (then args) and which has Invoke(IDictionary&lt;string, object&gt;) returning Task.
        /// </summary>
        public IAppBuilder Use(object middleware, params object[] args)
        {
            var factory = middleware as Func<AppFunc, AppFunc>;
            var type = middleware as Type;
            if (factory == null && type != null)
            {
                var invoke = type.GetMethod("Invoke", new[] { typeof(IDictionary<string, object>) });
                if (invoke == null || invoke.ReturnType != typeof(Task))
                {
                    throw new ArgumentException("The middleware type has no Invoke(IDictionary<string, object>) returning Task.", "middleware");
                }
                factory = next =>
                {
                    var instance = Activator.CreateInstance(type, new object[] { next }.Concat(args ?? new object[0]).ToArray());
                    return env => (Task)invoke.Invoke(instance, new object[] { env });
                };
            }
            // Any other middleware, such as an object instance or a delegate of another signature,
            // is rejected here; Katana's AppBuilder accepts those too.
            if (factory == null)
            {
                throw new NotSupportedException("Middleware of type " + (middleware == null ? "null" : middleware.GetType().FullName) + " is not supported.");
            }
            _middleware.Add(factory);
            return this;
        }

        /// <summary>
        /// Builds the AppFunc; a request that passes every middleware gets 404.
        /// </summary>
        public object Build(Type returnType)
        {
            // Only AppFunc or object may be asked for in this stub; Katana's AppBuilder can
            // convert the built app to other delegate types through signature conversions.
            if (returnType != null && returnType != typeof(AppFunc) && returnType != typeof(object))
            {
                throw new NotSupportedException("Only " + typeof(AppFunc) + " can be built.");
            }
            AppFunc app = env =>
            {
                env["owin.ResponseStatusCode"] = 404;
                return Task.FromResult(0);
            };
            for (int i = _middleware.Count - 1; i >= 0; i--)
            {
                app = _middleware[i](app);
            }
            return app;
        }

        public IAppBuilder New()
        {
            return new AppBuilder(Properties);
        }
    }
}
