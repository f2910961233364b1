/*
 * Logs every ItemAdded and ItemRmoved event of an EventedList, then checks the log's order.
 */
using System.Collections.Generic;
using SmartFramework;
using Xunit;

public class EventedListTests
{
    [Fact]
    public void ChangesRaiseTheirEvents()
    {
        var list = new EventedList<string>();
        var log = new List<string>();
        list.ItemAdded += (s, e) => log.Add("+" + e.Item);
        list.ItemRmoved += (s, e) => log.Add("-" + e.Item);

        list.Add("a");
        list.Insert(0, "b");
        // Replacing by index raises the removal of the old item before the addition of the new
        // one, so the log gets "-a" and then "+c".
        list[1] = "c";
        list.Remove("b");
        // Removing an absent item returns false and logs nothing.
        Assert.False(list.Remove("missing"));
        list.Add("d");
        list.RemoveAt(0);
        list.Clear();

        Assert.Equal(new[] { "+a", "+b", "-a", "+c", "-b", "+d", "-c", "-d" }, log);
        Assert.Empty(list);
    }
}
