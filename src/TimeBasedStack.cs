using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A queue containing the most recent item added and managing over time removal
/// </summary>
public class TimeBasedStack<T>
{
    /// <summary>
    /// A class that holds items for this queue
    /// </summary>
    /// <typeparam name="U"></typeparam>
    protected class TimeBasedStackItem<U>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeBasedStackItem&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="item">The item to hold.</param>
        /// <param name="timeToLive">The time to live.</param>
        public TimeBasedStackItem(U item, float timeToLive)
        {
            this.Item = item;
            this.TimeToLive = timeToLive;
        }

        /// <summary>
        /// Gets the item that is held by this class
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public U Item { get; protected set; }

        /// <summary>
        /// Gets the time left to live.
        /// </summary>
        /// <value>
        /// The time to live.
        /// </value>
        public float TimeToLive { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether this instance is still valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is alive; otherwise, <c>false</c>.
        /// </value>
        public bool IsAlive { get { return this.TimeToLive > 0; } }

        /// <summary>
        /// Ages the time for this item.
        /// </summary>
        public void Update(float deltaTime)
        {
            this.TimeToLive -= deltaTime;
        }

        /// <summary>
        /// Increments the time left to live.
        /// </summary>
        /// <param name="time">The time.</param>
        public void IncrementTime(float time)
        {
            this.TimeToLive += time;
        }
    }

    #region Protected members
    /// <summary>
    /// The newest item is at the end of the list, so the top of the stack is the last element.
    /// </summary>
    private List<TimeBasedStackItem<T>> _items = new List<TimeBasedStackItem<T>>();
    #endregion

    #region Public events

    /// <summary>
    /// Called when the stack changed.
    /// </summary>
    public event Action<T> OnChanged;

    /// <summary>
    /// Called when an item timed out.
    /// </summary>
    public event Action<T> OnItemTimeout;

    #endregion

    #region Public instance properties

    /// <summary>
    /// Gets the current value to look at. This would return the most recently added
    /// item that has not timed out.
    /// </summary>
    /// <value>
    /// The current.
    /// </value>
    public T Current
    {
        get
        {
            int count = this._items.Count;

            // An empty stack returns default(T) rather than throwing.
            if (count <= 0)
            {
                return default(T);
            }
            else
            {
                return this._items[count - 1].Item;
            }
        }
    }
    #endregion

    #region Public instance methods
    protected TimeBasedStackItem<T> GetContainer(T item)
    {
        foreach (TimeBasedStackItem<T> i in this._items)
        {
            if (EqualityComparer<T>.Default.Equals(i.Item, item))
            {
                return i;
            }
        }

        return null;
    }

    public bool HasItem(T item)
    {
        return this.GetContainer(item) != null;
    }

    /// <summary>
    /// Adds the specified item to be included in the stack.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="timeToLive">The time to live.</param>
    public void Add(T item, float timeToLive, bool incrementIfExists = false, bool duplicate = false)
    {
        // Items with zero or negative lifetime are rejected outright, and no OnChanged is raised.
        if (timeToLive <= 0)
        {
            Debug.Log("Added item with negative time");
            return;
        }

        if (!duplicate)
        {
            TimeBasedStackItem<T> foundItem = this.GetContainer(item);

            if (foundItem != null)
            {
                // Re-adding an existing item moves it to the top. Its remaining time is kept
                // unless incrementIfExists is set, in which case the new time is added to it.
                this._items.Remove(foundItem);
                this._items.Add(foundItem);

                if (incrementIfExists)
                    foundItem.IncrementTime(timeToLive);
            }
            else
            {
                this._items.Add(new TimeBasedStackItem<T>(item, timeToLive));
            }
        }
        else
        {
            // With duplicate set, the same item can appear more than once, and each copy expires
            // on its own.
            this._items.Add(new TimeBasedStackItem<T>(item, timeToLive));
        }

        if (this.OnChanged != null)
            this.OnChanged(item);
    }

    /// <summary>
    /// Updates the time based stack for elapsed time since last update.
    /// </summary>
    public void Update(float deltaTime)
    {
        bool changed = false;
        int itemCount = this._items.Count;

        // Iterating backwards keeps the indexes of unvisited items valid during RemoveAt.
        for (int i = itemCount - 1; i >= 0; i--)
        {
            TimeBasedStackItem<T> item = this._items[i];
            item.Update(deltaTime);

            if (!item.IsAlive)
            {
                // Only expiry of the item that was on top at the start of the update counts as a
                // change. Expiries beneath it fire only OnItemTimeout.
                if (i == itemCount - 1)
                {
                    changed = true;
                }

                this._items.RemoveAt(i);

                if (this.OnItemTimeout != null)
                    this.OnItemTimeout(item.Item);
            }
        }

        // OnChanged receives the new top, which is default(T) if the stack is now empty.
        if (changed)
        {
            if (this.OnChanged != null)
                this.OnChanged(this.Current);
        }
    }
    #endregion
}
