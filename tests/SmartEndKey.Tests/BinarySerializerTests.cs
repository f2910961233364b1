/*
 * Checks the BinarySerializer in two ways. Object graphs are written to a MemoryStream and read
 * back, and hand-built streams are fed in that it must refuse. RoundTrip rewinds the stream
 * between writing and reading. Node mixes public fields, an auto-property, a read-only property,
 * an enum, a generic list, an array and a Hashtable. The graph test links nodes in a cycle and
 * through one shared node, so object identity is checked as well as values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using VelnoZo.BinarySerializer7;
using Xunit;

public class BinarySerializerTests
{
    public enum Colour { Red = 1, Green = 7 }

    public class Node
    {
        public string Name;
        public Node Next;
        public Node Shared;
        public int Count { get; set; }
        public decimal Price;
        public Colour Colour;
        public List<string> Tags = new List<string>();
        public int[] Numbers;
        public Hashtable Table;
        public string Computed { get { return Name + "!"; } }
    }

    static object RoundTrip(object root)
    {
        var stream = new MemoryStream();
        BinarySerializer.Serialize(root, stream, BinarySerializationContext.Empty);
        stream.Position = 0;
        return BinarySerializer.Deserialize(stream, BinarySerializationContext.Empty);
    }

    [Fact]
    public void AnObjectGraphRoundTrips()
    {
        var shared = new Node { Name = "shared" };
        var root = new Node
        {
            Name = "root", Count = 3, Price = 12.5m, Colour = Colour.Green, Shared = shared,
            Tags = { "a", "b" }, Numbers = new[] { 4, 5 }, Table = new Hashtable { { "k", 9L } },
        };
        // The second node points back at root and shares root's Shared node. This gives a two-node
        // cycle and two references to one object.
        root.Next = new Node { Name = "second", Shared = shared, Next = root };

        var back = (Node)RoundTrip(root);

        Assert.Equal("root", back.Name);
        Assert.Equal(3, back.Count);
        Assert.Equal(12.5m, back.Price);
        Assert.Equal(Colour.Green, back.Colour);
        Assert.Equal(new[] { "a", "b" }, back.Tags);
        Assert.Equal(new[] { 4, 5 }, back.Numbers);
        Assert.Equal(9L, back.Table["k"]);
        // Assert.Same checks identity: the shared node and the cycle must each come back as one
        // object, not as copies.
        Assert.Same(back.Shared, back.Next.Shared);
        Assert.Same(back, back.Next.Next);
        // The second node never set Numbers, so the null array must stay null after the round
        // trip.
        Assert.Null(back.Next.Numbers);
    }

    [Fact]
    public void AStreamOfAnotherSerializerIsRefused()
    {
        var stream = new MemoryStream();
        // BinaryWriter writes a length-prefixed string as the header. A later test writes the
        // serializer assembly's full name there; this text differs, so the stream must be refused.
        new BinaryWriter(stream).Write("Serialized 1.1.0.0");
        stream.Write(new byte[] { 8, 1, 0, 0, 0 }, 0, 5);
        stream.Position = 0;
        Assert.Throws<NotSupportedException>(() => BinarySerializer.Deserialize(stream, BinarySerializationContext.Empty));
    }

    [Fact]
    public void AnUnknownValueTypeIsRefused()
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        // The header is the one the serializer accepts, its assembly's full name. The type tag 99
        // that follows must be refused as an unknown value type.
        writer.Write(typeof(BinarySerializer).Assembly.FullName);
        writer.Write((byte)99);
        stream.Position = 0;
        Assert.Throws<NotSupportedException>(() => BinarySerializer.Deserialize(stream, BinarySerializationContext.Empty));
    }

    [Fact]
    public void MultiDimensionalArraysAreRefused()
    {
        Assert.Throws<NotSupportedException>(() => RoundTrip(new int[2, 2]));
    }
}
