using UnityEngine;

public static class XOpenMarket
{
    /// <summary>
    /// 打开指定 App 的下载页面
    /// </summary>
    public static void OpenAppPage(string appIdentifier)
    {
        Application.OpenURL("market://details?id=" + appIdentifier);
    }
    /// <summary>
    /// 打开指定 Publisher 的应用列表
    /// </summary>
    public static void OpenPublisherAppList(string publisherName)
    {
        // "pub:" restricts the store search to the given publisher name.
        Application.OpenURL("market://search?q=pub:" + publisherName);
    }
}
