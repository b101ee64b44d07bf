// Stand-in for AutoLazy: the [Lazy] marker. The real package's build-time weaver, which makes a marked
// property compute once and cache, is not here, so a marked property is computed on each read.
using System;

namespace AutoLazy
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class LazyAttribute : Attribute
    {
    }
}
