/*
 * Carries the single element added to or removed from an EventedList.
 */
using System;

namespace SmartFramework
{
  public class EventedListEventArgs<T> : EventArgs
  {
    T m_Item;

    public T Item
    {
      get { return m_Item; }
      private set { m_Item = value; }
    }

    public EventedListEventArgs(T item)
    {
      this.Item = item;
    }
  }
}
