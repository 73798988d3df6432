/*
 * Creates each XFileDownloader on a new GameObject and keeps a list of them, so one or all of them
 * can be destroyed and unlisted later.
 */
using UnityEngine;
using System.Collections.Generic;

public class XFileDownloaderManager : XSingleton<XFileDownloaderManager>
{
    List<XFileDownloader> fileDownloaderList = new List<XFileDownloader>();

    public XFileDownloader RequestNewDownloader(string url)
    {
        GameObject gameObject = new GameObject();
        XFileDownloader downloader = gameObject.AddComponent<XFileDownloader>();
        // The url is set after AddComponent has already run Awake; Awake does not use it, and the
        // caller still has to set the callback and call StartDownload.
        downloader.url = url;
        fileDownloaderList.Add(downloader);

        return downloader;
    }

    public void RemoveDownloader(XFileDownloader downloader)
    {
        GameObject.Destroy(downloader.gameObject);
        this.fileDownloaderList.Remove(downloader);
    }

    public void RemoveDownloader()
    {
        // Each pass destroys and unlists the entry FirstItem returns, until the list is empty.
        while (this.fileDownloaderList.Count > 0)
        {
            this.RemoveDownloader(this.fileDownloaderList.FirstItem());
        }
    }
}
