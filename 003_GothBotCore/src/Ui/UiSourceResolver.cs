/*
 * Locates a built UI folder by checking each directory from the start path upward for
 * shk-ui/dist/index.html through an injected existence check. It returns the folder of the first
 * hit, or null when nothing is found or the path is empty.
 */
using System;
using System.IO;

namespace GothBot.Core.Ui;

/// <summary>
/// Finds the shk-ui dist directory for dev mode by walking up the directory tree
/// from the startup path. The walk is pure: a file-existence predicate is injected
/// so tests never touch disk.
/// </summary>
public static class UiSourceResolver
{
    /// <summary>
    /// Walks up from <paramref name="startupPath"/> looking for
    /// shk-ui/dist/index.html. Returns the dist directory path, or
    /// null when not found. The walk is pure: only
    /// <paramref name="fileExists"/> is injected, so the behaviour can be tested
    /// without touching disk.
    /// </summary>
    public static string? ResolveDevDistPath(string startupPath, Func<string, bool> fileExists)
    {
        if (string.IsNullOrEmpty(startupPath))
        {
            return null;
        }

        // The start directory itself is checked first, and the walk ends after the root, whose
        // Parent is null.
        for (var dir = new DirectoryInfo(startupPath); dir != null; dir = dir.Parent)
        {
            var candidate = Path.Combine(dir.FullName, "shk-ui", "dist", "index.html");
            if (fileExists(candidate))
            {
                // This is the dist directory, not the index.html path that was tested.
                return Path.GetDirectoryName(candidate);
            }
        }

        return null;
    }
}
