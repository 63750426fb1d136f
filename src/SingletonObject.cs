/*
 * Lazily builds one T per closed generic type through Activator.CreateInstance on the first
 * Instance read, then returns that same object.
 */
using System;

public class SingletonObject<T> where T : class, new()
{
    protected static T _this = default(T);

    public static T Instance
    {
        get
        {
            if (SingletonObject<T>._this == null)
            {
                SingletonObject<T>._this = Activator.CreateInstance<T>();
            }
            return SingletonObject<T>._this;
        }
    }
}
