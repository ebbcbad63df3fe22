/*
 * Stores values by name in a list that is static per T, so every GenericCache of the same T shares
 * one store. ResetCache on any instance clears it for all of them. Lookups scan the list and
 * compare names with string ==, so a null name is a valid key. SetItem replaces the value of an
 * existing name, so each name appears once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generic item caching
/// </summary>
/// <typeparam name="T">Type of items to cache</typeparam>
public class GenericCache<T>
{
    protected class GenericCacheItem<U>
    {
        public GenericCacheItem(string name, U item)
        {
            this.Name = name;
            this.Item = item;
        }

        public U Item { get; set; }

        public string Name { get; protected set; }
    }

    /// <summary>
    /// One list per closed type T, shared by all instances and created once.
    /// </summary>
    private static List<GenericCacheItem<T>> _items = new List<GenericCacheItem<T>>();

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    protected GenericCacheItem<T> GetContainer(string name)
    {
        foreach (GenericCacheItem<T> item in GenericCache<T>._items)
        {
            if (item.Name == name)
            {
                return item;
            }
        }

        return null;
    }

    public void SetItem(string name, T item)
    {
        GenericCacheItem<T> container = this.GetContainer(name);

        if (container == null)
        {
            container = new GenericCacheItem<T>(name, item);
            GenericCache<T>._items.Add(container);
        }
        else
        {
            container.Item = item;
        }
    }

    /// <summary>
    /// A missing name returns default(T), which cannot be told apart from a stored default value.
    /// HasItem makes that distinction.
    /// </summary>
    public T GetItem(string name)
    {
        GenericCacheItem<T> container = this.GetContainer(name);

        if (container != null)
            return container.Item;
        else
            return default(T);
    }

    public bool HasItem(string name)
    {
        GenericCacheItem<T> container = this.GetContainer(name);

        if (container != null)
            return true;
        else
            return false;
    }

    public void ResetCache()
    {
        GenericCache<T>._items.Clear();
    }
}
