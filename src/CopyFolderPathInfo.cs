/*
 * Serializable folder path plus a recursion flag that defaults to true.
 */
using UnityEngine;
using System;

[Serializable]
public class CopyFolderPathInfo
{
    [SerializeField]
    public string   folderPath;

    [SerializeField]
    public bool     bRecursive = true;
}
