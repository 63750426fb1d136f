using UnityEngine;

/// <summary>
/// Loads assets from the Resources folders by folder and name.
/// </summary>
public class ResourceManager : SingletonObject<ResourceManager>
{
    public static Sprite LoadSpriteFromResources(string folder, string name)
    {
        return Resources.Load<Sprite>(GetPath(folder, name));
    }

    public static Object LoadResourceFromLocal(string folder, string name)
    {
        return Resources.Load(GetPath(folder, name));
    }

    private static string GetPath(string folder, string name)
    {
        return string.IsNullOrEmpty(folder) ? name : folder + "/" + name;
    }
}
