using UnityEngine;

/// <summary>
/// 하나의 씬을 완전히 교체하는 방식의 게임을 지원하기 위해 만들어 졌다.
/// 씬은 태그와 root 게임오브젝트를 통해 접근하여 사용할 수 있다.
/// 
/// 씬 root 게임오브젝트의 태그는 "Scene"로 설정되어야 한다.
/// </summary>
public static class XSceneHelper
{
    /// <summary>
    /// Finds the root object by tag; if no object has that tag, sceneObject is null and
    /// GetComponent throws.
    /// </summary>
    public static T Scene<T>()
    {
        return Scene<T>("Scene");
    }

    public static T Scene<T>(string sceneTag)
    {
        GameObject sceneObject = GameObject.FindGameObjectWithTag(sceneTag);
        return sceneObject.GetComponent<T>();
    }

    public static GameObject SceneObject()
    {
        return SceneObject ("Scene");
    }
    
    public static GameObject SceneObject(string sceneTag)
    {
        return GameObject.FindGameObjectWithTag(sceneTag);
    }
}
