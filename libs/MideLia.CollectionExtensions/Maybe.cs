using System;

namespace MideLia.CollectionExtensions
{
    /// <summary>
    /// A value that may be missing, e.g. the result of looking up a configuration by name.
    /// Value throws when there is none; Do runs an action only when there is one.
    /// </summary>
    public struct Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value)
        {
            _value = value;
            HasValue = value != null;
        }

        public static Maybe<T> None
        {
            get { return new Maybe<T>(); }
        }

        /// <summary>
        /// A Maybe holding value; null gives None.
        /// </summary>
        public static Maybe<T> From(T value)
        {
            return new Maybe<T>(value);
        }

        public bool HasValue { get; }

        public T Value
        {
            get
            {
                if (!HasValue)
                {
                    throw new InvalidOperationException("The Maybe holds no value.");
                }
                return _value;
            }
        }

        /// <summary>
        /// Runs action with the value when there is one; does nothing otherwise.
        /// </summary>
        public void Do(Action<T> action)
        {
            if (HasValue)
            {
                action(_value);
            }
        }
    }
}
