/*
 * Wraps one Unity WWW request in a component: the component stays in the Downloading state from
 * Awake until StartDownload runs the Download coroutine, which then records Finished or Failed and
 * calls downloadFinishCallback with itself. The accessor methods read from the WWW object, which
 * exists only once Download has started.
 */
using UnityEngine;
using System.Collections;

public class XFileDownloader : MonoBehaviour
{
    public string url;
    public State state {get; private set;}
    public WWW www {get; private set;}
    /// <summary>
    /// Invoked without a null check once the request ends, on success and failure alike, so it must
    /// be assigned before the download completes.
    /// </summary>
    public DownloadFinish downloadFinishCallback;

    void Awake()
    {
        this.state = XFileDownloader.State.Downloading;
        this.www = null;
    }

    public void StartDownload()
    {
        StartCoroutine(Download());
    }

    /// <summary>
    /// Yielding the WWW object suspends the coroutine until Unity reports the request done; the
    /// state is decided only from whether the error string is empty.
    /// </summary>
    IEnumerator Download()
    {
        this.www = new WWW(this.url);
        yield return this.www;

        if (!string.IsNullOrEmpty(this.www.error))
        {
            this.state = XFileDownloader.State.Failed;
        }
        else
        {
            this.state = XFileDownloader.State.Finished;
        }

        this.downloadFinishCallback(this);
    }

    /// <summary>
    /// These accessors dereference www, which stays null until StartDownload has run Download, so
    /// calling them earlier throws.
    /// </summary>
    public string ErrorMessage()
    {
        return this.www.error;
    }

	public float Progress()
	{
		return this.www.progress;
	}

    public int BytesTotal()
    {
        return this.www.size;
    }

	public int BytesDownloaded()
	{
		return this.www.bytesDownloaded;
	}

    public byte[] DataAsBytes()
    {
        return this.www.bytes;
    }

	/// <summary>
	/// The downloaded bytes are copied into a new stream and the position is rewound to 0, so the
	/// caller's first read starts at the beginning of the data.
	/// </summary>
	public XMemoryStream DataAsMemoryStream()
    {
		XMemoryStream memoryStream = new XMemoryStream();
		memoryStream.Write(this.www.bytes);
		memoryStream.Seek(0);
		return memoryStream;
    }

    public enum State
    {
        Downloading, // Default
        Finished,
        Failed
    }

    public delegate void DownloadFinish(XFileDownloader sender);
}
