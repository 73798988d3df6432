/*
 * Copies files whose extension is in a given list from source folders into a destination folder,
 * keeping each folder's path relative to its Assets/ segment. Each source folder is walked breadth
 * first with a queue and descends into subfolders only when its bRecursive flag is set. Every
 * visited folder gets a matching destination folder, and then its matching files are copied over
 * any existing ones.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Unity 打包前处理文件工具类
/// </summary>
public class XPreBuildFileCopy
{
    /// <summary>
    /// 拷贝文件
    /// </summary>
    /// <param name="sourceDirectoryInfoArray">文件源路径</param>
    /// <param name="destinationDirectoryPath">文件目标路径</param>
    /// <param name="extension">检查一级目录下符合该扩展名的文件</param>
    public static void CopyFiles(CopyFolderPathInfo[] sourceDirectoryInfoArray, string destinationDirectoryPath, string[] extension)
    {
        for (int i = 0; i < sourceDirectoryInfoArray.Length; i++)
        {
            CopyFiles(sourceDirectoryInfoArray[i], destinationDirectoryPath, extension);
        }
    }
    /// <summary>
    /// 拷贝文件
    /// </summary>
    /// <param name="sourceDirectoryInfo">文件源路径信息</param>
    /// <param name="destinationDirectoryPath">文件目标路径</param>
    /// <param name="extension">检查一级目录下符合该扩展名的文件</param>
    public static void CopyFiles(CopyFolderPathInfo sourceDirectoryInfo, string destinationDirectoryPath, string[] extension)
    {
        //判断文件是否存在
        DirectoryInfo directoryInfo = new DirectoryInfo(sourceDirectoryInfo.folderPath);
        // A missing source folder or a null extension list ends the call without copying or
        // creating anything.
        if (!directoryInfo.Exists)
        {
            return;
        }
        if (null == extension)
        {
            return;
        }
        //用队列实现广度优先遍历
        System.Collections.Generic.Queue<DirectoryInfo> queueDirectoryInfo = new System.Collections.Generic.Queue<DirectoryInfo>();
        queueDirectoryInfo.Enqueue(directoryInfo);
        //字符串操作定值
        int offset = directoryInfo.FullName.Replace('\\', '/').IndexOf("Assets/");
        offset += "Assets/".Length;

        StringBuilder stringBuilder = new StringBuilder();

        while (queueDirectoryInfo.Count != 0)
        {
            //取出一个文件夹
            DirectoryInfo curDirectory = queueDirectoryInfo.Dequeue();
            //获取目标路径
            stringBuilder.Length = 0;
            stringBuilder.Append(destinationDirectoryPath);
            stringBuilder.Append("/");
            // Subfolders share the same root, so the same offset strips their prefix; e.g.
            // C:/Proj/Assets/Plugins/Android becomes Out/Plugins/Android/.
            stringBuilder.Append(curDirectory.FullName.Remove(0, offset));
            stringBuilder.Append("/");
            string copyPath = stringBuilder.ToString();

            //获取所有文件夹和文件
            DirectoryInfo[] directories = curDirectory.GetDirectories();
            FileInfo[] files = curDirectory.GetFiles();

            //确保目标文件夹存在
            if (!Directory.Exists(copyPath))
            {
                // Destination folders are created even when no file in them matches.
                Directory.CreateDirectory(copyPath);
            }
            //拷贝符合条件的文件到目标文件夹
            CopyFilesInOneDirectory(files, copyPath, extension);

            //如果用户选择遍历子文件夹
            if (sourceDirectoryInfo.bRecursive)
            {
                //添加没个发现的子文件夹到队列的末端
                for (int i = 0, length = directories.Length; i < length; i++)
                {
                    // Without bRecursive the queue empties after the first folder, so only that
                    // folder's top-level files are copied.
                    queueDirectoryInfo.Enqueue(directories[i]);
                }
            }
        }
    }
    /// <summary>
    /// 拷贝文件夹下符合条件的文件到其他目录
    /// </summary>
    /// <param name="files">当前文件夹下的文件</param>
    /// <param name="copyPath">文件拷贝目标文件夹路径</param>
    /// <param name="extension">检查一级目录下符合该扩展名的文件</param>
    private static void CopyFilesInOneDirectory(FileInfo[] files, string copyPath, string[] extension)
    {
        if (null == extension)
        {
            return;
        }
        StringBuilder stringBuilderPath = new StringBuilder();
        for (int i = 0, length = files.Length; i < length; i++)
        {
            FileInfo curFileInfo = files[i];
            bool extensionMatches = false;
            for (int j = 0, extensionCount = extension.Length; j < extensionCount; j++)
            {
                // FileInfo.Extension includes the dot, e.g. ".dll", and the comparison is exact
                // and case-sensitive, so list entries need the dot and the same case.
                if (curFileInfo.Extension == extension[j])
                {
                    extensionMatches = true;
                    break;
                }
            }
            if (extensionMatches)
            {
                stringBuilderPath.Length = 0;
                stringBuilderPath.Append(copyPath);
                stringBuilderPath.Append(curFileInfo.Name);
                // CopyTo with overwrite set to true replaces an existing file of the same name.
                curFileInfo.CopyTo(stringBuilderPath.ToString(), true);
            }
        }
    }
    /// <summary>
    /// 检测文件列表中最外层文件是否有符合扩展名的文件
    /// </summary>
    /// <param name="fileList">文件列表</param>
    /// <param name="extensionList">所有可用的文件扩展名</param>
    /// <returns></returns>
    private static bool CheckFilesInDirectory(FileInfo[] fileList, string[] extensionList)
    {
        bool matchFound = false;
        for (int i = 0; i < fileList.Length; i++)
        {
            if (fileList[i].Name.LastIndexOf(".meta") != 0)
            {
                for (int j = 0; j < extensionList.Length; j++)
                {
                    if (fileList[i].Name.LastIndexOf(extensionList[j]) == 0)
                    {
                        matchFound = true;
                        break;
                    }
                }
            }
            if (matchFound)
            {
                break;
            }
        }
        return matchFound;
    }
}
