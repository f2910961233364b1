/*
 * Wraps a List<T> and raises ItemAdded or ItemRmoved for each element that enters or leaves it.
 * Every change goes to the backing list first and the event fires afterwards, except in Clear,
 * where the events fire before the list is emptied. The two raise helpers skip the call when no
 * handler is attached. Reads, lookups, copies and enumeration pass straight to the backing list
 * without events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SmartFramework
{
  public class EventedList<T> : IList<T>
  {
    public event EventHandler<EventedListEventArgs<T>> ItemAdded;
    public event EventHandler<EventedListEventArgs<T>> ItemRmoved;

    void RaiseAddedEvent(T item)
    {
      if (this.ItemAdded != null)
        this.ItemAdded(this, new EventedListEventArgs<T>(item));
    }
    void RaiseRemovedEvent(T item)
    {
      if (this.ItemRmoved != null)
        this.ItemRmoved(this, new EventedListEventArgs<T>(item));
    }

    List<T> backingList = new List<T>();



    public int IndexOf(T item)
    {
      return this.backingList.IndexOf(item);
    }

    public void Insert(int index, T item)
    {
      this.backingList.Insert(index, item);
      this.RaiseAddedEvent(item);
    }

    public void RemoveAt(int index)
    {
      // The element is read before removal so the event can carry it; an out-of-range index throws
      // here, before anything changes.
      T item = this.backingList[index];
      this.backingList.RemoveAt(index);
      RaiseRemovedEvent(item);
    }

    public T this[int index]
    {
      get
      {
        return this.backingList[index];
      }
      set
      {
        // A replacement counts as a removal of the old element followed by an addition of the new
        // one, both raised after the slot is overwritten.
        T oldItem = this.backingList[index];
        this.backingList[index] = value;
        this.RaiseRemovedEvent(oldItem);
        this.RaiseAddedEvent(value);
      }
    }

    public void Add(T item)
    {
      this.backingList.Add(item);
      this.RaiseAddedEvent(item);
    }

    public void Clear()
    {
      // Removed events fire for each element while the list still holds all of them, so handlers
      // see the full list; clearing an empty list raises nothing.
      this.backingList.ForEach(
        o => this.RaiseRemovedEvent(o)
      );
      this.backingList.Clear();
    }

    public bool Contains(T item)
    {
      return this.backingList.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      this.backingList.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get { return this.backingList.Count; }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    public bool Remove(T item)
    {
      // The result is passed back to the caller unchanged; only a removal raises the event.
      bool removed=this.backingList.Remove(item);
      if (removed)
        RaiseRemovedEvent(item);
      return removed;
    }

    public IEnumerator<T> GetEnumerator()
    {
      return this.backingList.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.backingList.GetEnumerator();
    }

  }

}
