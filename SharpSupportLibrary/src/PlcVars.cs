using System;
using System.Collections.Generic;

namespace SharpSupportLibrary
{
    // Можно не наследоваться, overhead присутствует только при вызове конструктора
    /// <summary>
    /// Переменная, доступная только Для чтения (%I)
    /// </summary>
    [Serializable]
    public class InputLocatedVar
    {
        readonly string location;
        object value;

        public InputLocatedVar(string location) => this.location = location;

        /// <summary>
        /// Every read prompts on the console. Input that parses as a bool is stored as a bool, and
        /// input that parses as a short is stored as a short, so "true" gives true and "12" gives
        /// (short)12. Input that matches neither leaves the previous value, which is null before
        /// the first successful read.
        /// </summary>
        public object Value
        {
            get
            {
                Console.Out.WriteLine("location = {0}", location);
                string s = Console.ReadLine();
                bool b;
                if (Boolean.TryParse(s, out b))
                {
                    value = b;
                }
                short shortValue;
                if (short.TryParse(s, out shortValue))
                {
                    value = shortValue;
                }
                return value;
            }
        }

    }


    /// <summary>
    /// Переменная, доступная для записи (%Q)
    /// </summary>
    [Serializable]
    public class OutputLocatedVar
    {
        readonly string location;
        object value;

        public OutputLocatedVar(string location) => this.location = location;

        /// <summary>
        /// Each write is echoed to the console before the field is stored.
        /// </summary>
        public object Value
        {
            set
            {
                Console.Out.WriteLine("value = {0}", value);
                this.value = value;
            }
        }
    }

    /// <summary>
    /// Переменная, доступная Для чтения и записи (%M)
    /// </summary>
    [Serializable]
    public class MemoryLocatedVar<T>
    {
        /// <summary>
        /// This dictionary is static, so every instance with the same location shares one value.
        /// Each closed type T has its own dictionary, so the same location used with int and with
        /// bool holds two separate values.
        /// </summary>
        private static readonly Dictionary<string, object> Memory = new Dictionary<string, object>();
        readonly string location;
        public MemoryLocatedVar(string loc)
        {
            location = loc;
            // A repeated location keeps its existing value instead of being reset to the default.
            if (!Memory.ContainsKey(loc))
                Memory.Add(loc, default(T));
        }

        public T Value
        {
            // A location not yet written reads as the type's default.
            get { return (T)Memory[location]; }
            set { Memory[location] = value; }
        }
    }

    /// <summary>
    /// Переменная, доступная Для чтения и записи и остающаяся после устройства (%M)
    /// </summary>
    [Serializable]
    public class RetainMemoryLocatedVar<T>
    {
        /// <summary>
        /// The same sharing rules apply as for MemoryLocatedVar, but this dictionary is separate,
        /// so a retained location never sees the plain memory value.
        /// </summary>
        private static readonly Dictionary<string, object> Memory = new Dictionary<string, object>();
        readonly string location;
        public RetainMemoryLocatedVar(string loc)
        {
            location = loc;
            if (!Memory.ContainsKey(loc))
                Memory.Add(loc, default(T));
        }

        public T Value
        {
            // A location not yet written reads as the type's default.
            get { return (T)Memory[location]; }
            set { Memory[location] = value; }
        }
    }
}
