/*
 * Gives each type T one shared instance, set once per T: a value type's default value, otherwise
 * new T().
 */
using UnityEngine;

namespace VelmeTo
{
    public class XSingletonNoneObject<T> where T : new()
    {
        private static T _instance;

        public static T Instance {
            get{return _instance;}
        }

        static XSingletonNoneObject()
        {
            _instance = default(T) != null ? default(T) : new T();
        }
    }
}
