/*
 * Supplies a lazily resolved shared instance of a ScriptableObject type T, held in a static field
 * for each T.
 */
using UnityEngine;

namespace GameLogic.Common
{
    public abstract class SingletonScriptObject<T> : ScriptableObject where T : ScriptableObject, new()
    {
        public SingletonScriptObject(string path)
        {

        }

        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Reuses the first loaded object of type T that Unity reports, and creates a
                    // new one only when none is found.
                    var instances = Resources.FindObjectsOfTypeAll<T>();
                    if (null != instances && instances.Length > 0)
                        _instance = instances[0];

                    else
                        _instance = CreateInstance<T>();
                }
                return _instance;
            }
        }
    }
}
