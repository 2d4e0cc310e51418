/*
 * A disposable keyed object cache. Some getters take a factory and some key by type alone.
 * GetBuiltInType serves values that the class constraint on the other getters excludes.
 */
using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.Cache
{
    public interface ICacheManager : IDisposable
    {
        T Get<T>(string key) where T : class;
        T GetBuiltInType<T>(string key);
        T Get<T>(string key, Func<T> factory) where T : class;
        T Get<T>() where T : class;
        T Get<T>(Func<T> factory) where T : class;
        void Set(string key, object data);
        bool IsSet(string key);
        void Remove(string key);
        void Remove<T>() where T : class;
        void Clear();
    }
}
