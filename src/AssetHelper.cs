/*
 * Builds file-system paths and URLs for asset data from Unity's per-platform folders. Most methods
 * start from persistentDataPath, dataPath or streamingAssetsPath and append the folder name from
 * GetRuntimePlatformPathName. That way the same bundle name resolves to the Android, iPhone or
 * Windows subfolder at run time. Streaming paths end with a slash so GetStreamingDataPath can
 * append a bundle name and the .unity3D extension directly.
 */
using System;
using System.IO;
using UnityEngine;

public class AssetHelper
{
    public AssetHelper()
    {
    }

    public static string GetApplicationPath()
    {
        string strApplicationPath = Application.persistentDataPath;
        return strApplicationPath;
    }

    public static string GetCachesPath()
    {
        // The literal uses forward slashes and the next line swaps them for the platform
        // separator, so on Windows every '/' in the whole path becomes a backslash.
        string strPath = GetApplicationPath() + "/Library/Caches";

        return strPath.Replace('/', Path.DirectorySeparatorChar);
    }

    public static string GetDocumentsPath()
    {
        string strPath = GetApplicationPath() + "/Documents";
        return strPath.Replace('/', Path.DirectorySeparatorChar);
    }

    public static string ReplaceDirectorySeparator(string url)
    {
        // Only the Windows player and editor get backslashes; every other platform, the macOS
        // editor included, gets every backslash turned into a forward slash.
        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            return url.Replace('/', '\\');
        }
        else
        {
            return url.Replace('\\', '/');
        }
    }

    public static string GetRuntimePlatformPathName(RuntimePlatform platform, bool Dev = false)
    {
        // Both editors resolve to the Android folder, so play mode reads the same bundles as an
        // Android build. Unlisted platforms fall through to Windows, where Dev has no effect.
        // Example: (IPhonePlayer, true) gives iPhone/Dev.
        if (platform == RuntimePlatform.OSXEditor ||
            platform == RuntimePlatform.WindowsEditor)
        {
            return Dev ? "Android/Dev" : "Android";
        }
        else if (platform == RuntimePlatform.Android)
        {
            return Dev ? "Android/Dev" : "Android";
        }
        else if (platform == RuntimePlatform.IPhonePlayer)
        {
            return Dev ? "iPhone/Dev" : "iPhone";
        }

        return "Windows";
    }

    public static string GetRuntimePlatformPathName()
    {
        return GetRuntimePlatformPathName(Application.platform);
    }

    public static string GetPlatformPathName()
    {
        return GetRuntimePlatformPathName(RuntimePlatform.Android);
    }

    public static string GetStreamingAssetPath()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "file://" + Application.dataPath + "/Raw/" + GetRuntimePlatformPathName() + "/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return "jar:file://" + Application.dataPath + "!/assets/" + GetRuntimePlatformPathName() + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            return "file://" + Path.GetFullPath(".") + "/AssetBundleData/" + GetRuntimePlatformPathName() + "/";
        }
        else
        {
            return "file://" + Application.streamingAssetsPath + "/" + GetRuntimePlatformPathName() + "/";
        }
    }

    public static string GetAssetbundlePath()
    {
        // Unlike the streaming URL, this one has no trailing slash.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "file://" + GetDocumentsPath() + "/assetbundles/" + GetRuntimePlatformPathName();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return "file://" + GetDocumentsPath() + "/assetbundles/" + GetRuntimePlatformPathName();
        }

        return "file://" + Application.dataPath + "/DownLoads/" + GetRuntimePlatformPathName();
    }

    public static string GetStreamingDataPath(string DataName)
    {
        return GetStreamingAssetPath() + DataName + ".unity3D";
    }

    public static string GetAssetTargetDataPath(string targetDataname, RuntimePlatform Platform, bool Dev = false)
    {
        // Gives a project-relative Resources path, not a URL. Example: ("Table", IPhonePlayer,
        // true) gives Assets/Resources/Table/iPhone/Dev.
        return "Assets/Resources/" + targetDataname + "/" + GetRuntimePlatformPathName(Platform, Dev);
    }

    public static string GetAssertBoundleTargetAsePath(string name)
    {
        return null;
    }

    public static string GetAssertBoundleTargetPath(string name)
    {
        return null;
    }
}
