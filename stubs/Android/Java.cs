// Stand-in for the Java runtime types of the Xamarin.Android binding (Java.Lang, Java.IO,
// Java.Util, Java.Interop): plain .NET objects with the members that 002 calls.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Java enums are bound as classes with one static instance a member, so they can be null and
    /// be compared by reference.
    /// </summary>
    public abstract class Enum : Object
    {
        private readonly string _name;

        protected Enum(string name) => _name = name;

        public override string ToString() => _name;
    }
}

namespace Java.Lang.Ref
{
    public class WeakReference : Java.Lang.Object
    {
        private readonly System.WeakReference<Java.Lang.Object> _referent;

        public WeakReference(Java.Lang.Object referent) => _referent = new System.WeakReference<Java.Lang.Object>(referent);

        public Java.Lang.Object Get() => _referent.TryGetTarget(out Java.Lang.Object referent) ? referent : null;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static readonly string Separator = System.IO.Path.DirectorySeparatorChar.ToString();

        private readonly string _path;

        public File(string path) => _path = path;

        public override string ToString() => _path;
    }
}

namespace Java.Util
{
    /// <summary>
    /// Time is in milliseconds since the Unix epoch.
    /// </summary>
    public class Date : Java.Lang.Object
    {
        public Date(long time) => Time = time;

        public long Time { get; }
    }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this Java.Lang.Object instance) where TResult : class => instance as TResult;
    }
}
