/*
 * Answers a theme's hot-update resource version; as written it ignores the theme name and returns
 * an empty string on every call.
 */
using LitJson;
using UnityEngine;
/// <summary>
/// 用于管理从服务器获取下来的热更新的主题资源。
/// </summary>
public class ThemeResourcesVersionManager
{
    /// <summary>
    /// 外面调用管理类的方法，如果该方法返回字符串为空，那么将从URL文件夹获取资源，否则将从persistentDATA文件夹获取资源
    /// </summary>
    public static string GetThemeResourcesVersion(string themeName)
    {
        return string.Empty;
    }
}
