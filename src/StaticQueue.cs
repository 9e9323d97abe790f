/*
 * Stores up to size key-value pairs in a fixed array that is searched linearly. A new key is
 * written at a rolling index that wraps to zero, replacing whatever that slot held, so the oldest
 * insert is overwritten first. Looking up a missing key returns the default value.
 */
using System;

public class StaticQueue<TKey, TValue>
{
    struct Entry
    {
        public TKey key;
        public TValue value;
        /// <summary>
        /// Marks slots that have been written, so empty slots holding default keys never match a
        /// lookup.
        /// </summary>
        public bool enable;
    }

    int index;
    Entry[] entries;

    public StaticQueue(int size)
    {
        entries = new Entry[size];
    }

    public TValue this[TKey key]
    {
        get
        {
            int i = FindEntry(key);
            if (i >= 0)
            {
                return entries[i].value;
            }

            return default(TValue);
        }
        set
        {
            int i = FindEntry(key);
            if (i >= 0)
            {
                entries[i].value = value;
            }
            else
            {
                // With size 2, setting a, b and then c puts c in a's slot, and a is no longer
                // found; with size 0 this write throws.
                entries[index].key = key;
                entries[index].value = value;
                entries[index].enable = true;

                if (++index >= entries.Length)
                {
                    index = 0;
                }
            }
        }
    }

    public bool ContainsKey(TKey key)
    {
        return (FindEntry(key) >= 0);
    }

    public bool ContainsValue(TValue value)
    {
        if (value == null)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                if (entries[i].enable && entries[i].value == null)
                {
                    return true;
                }
            }
        }
        else
        {
            for (int i = 0; i < entries.Length; i++)
            {
                if (entries[i].enable && value.Equals(entries[i].value))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void Clear()
    {
        for (int i = 0; i < entries.Length; i++)
        {
            entries[i].key = default(TKey);
            entries[i].value = default(TValue);
            entries[i].enable = false;
        }

        index = 0;
    }

    int FindEntry(TKey key)
    {
        // A null key is never found, so each set with a null key takes a new slot.
        if (key != null)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                if (entries[i].enable && key.Equals(entries[i].key))
                {
                    return i;
                }
            }
        }
        return -1;
    }
}
