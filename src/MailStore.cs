/*
 * Holds MailStore's state: two readers per instance, and caches, key sets and an open counter that
 * are static, so all MailStore instances share them. IndexedEntry pairs an int index with a
 * ResourceItem.
 */
using System;
using System.Collections.Generic;

public class MailStore
{
    private PackageReader _packageReader;
    private ArchiveReader _archiveReader;
    /// <summary>
    /// Each of these static readonly cache references is fixed once the type is initialised, but
    /// the cache contents can still change.
    /// </summary>
    private static readonly Cache<FolderNode> _folderCache;
    private static readonly Cache<PackageMetadata> _messageCache;
    private static readonly Cache<PackageMetadata> _messageCache2;
    private static readonly Cache<PackageMetadata> _messageCache3;
    private static readonly Cache<PackageMetadata> _messageCache4;
    private static readonly Cache<ResourceGroup> _resourceCache;
    private static readonly Cache<PackageMetadata> _messageCache5;
    private static readonly HashSet<KeyValue> _keySet;
    private static readonly Cache<MailPart> _partCache;
    private static readonly Cache<MailPart> _partCache2;
    private static readonly Cache<MailPart> _partCache3;
    private static readonly Cache<MailPart> _partCache4;
    private static readonly HashSet<KeyValue> _keySet2;
    private const int MaxPath = 260;
    private static int _openCount;

    /// <summary>
    /// Because it is a struct, each assignment copies it, so editing a copy leaves a stored entry
    /// unchanged.
    /// </summary>
    private struct IndexedEntry
    {
        public int Index;
        public ResourceItem Message;
    }
}
