/*
 * Writes an object graph to a stream in a tagged binary format and reads it back. Serialize writes
 * a header string, then Write recurses through the graph, and every value starts with a one-byte
 * tag. Primitives and enums are written inline, while arrays, lists, dictionaries and other
 * objects get an instance ID from the context before their contents. A later reference to the same
 * object becomes an instance tag plus ID, which ends cycles, and type names are written once per
 * context and afterwards only by type-definition ID. Read mirrors Write exactly and registers each
 * object before reading its members, so back-references resolve.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Collections;

namespace VelnoZo.BinarySerializer7
{
    /// <summary>
    /// This class is used to serialize and deserialize all kinds of (probably circular) dataclasses/object-graphs.
    /// You need a context that defines the actual serialization.
    /// For regular development this can be done with BinarySerializationContext.Empty, 
    /// whereas for contracts you would need to build your context corresponding to your needs.
    /// </summary>
    public static class BinarySerializer
    {
        /// <summary>
        /// These tag bytes open each written value, and Read and WritePrimitive switch on them, so
        /// changing a number makes streams written with the old number unreadable.
        /// </summary>
        const byte objectTypeNum = 1; //class of structType
        const byte boolTypeNum = 2;
        const byte byteTypeNum = 3;
        const byte charTypeNum = 4;
        const byte decimalTypeNum = 5;
        const byte doubleTypeNum = 6;
        const byte floatTypeNum = 7;
        const byte intTypeNum = 8;
        const byte longTypeNum = 9;
        const byte sbyteTypeNum = 10;
        const byte shortTypeNum = 11;
        const byte stringTypeNum = 12;
        const byte uintTypeNum = 13;
        const byte ulongTypeNum = 14;
        const byte ushortTypeNum = 15;
        const byte intPtrTypeNum = 16;
        const byte listTypeNum = 17;
        const byte dictionaryTypeNum = 18;
        const byte IsNull = 19;
        const byte instanceTypeNum = 20;
        const byte arrayTypeNum = 21;
        const string startString = "Serialized 1.1.0.0";

        /// <summary>
        /// Status byte written before each type-definition ID: 0 means the assembly-qualified name
        /// follows, and 1 means the ID refers to a type already written.
        /// </summary>
        const byte NotCachedTypeDef = 0;
        const byte cachedTypeDef = 1;

        /// <summary>
        /// The header is the executing assembly's full name, version included, so Deserialize only
        /// accepts data written by an assembly with the identical full name. The writer is not
        /// disposed, so the caller's stream stays open.
        /// </summary>
        public static void Serialize(object root, Stream stream, BinarySerializationContext context)
        {
            BinaryWriter writer = new BinaryWriter(stream); //finds it suitable encoding
            // BinaryWriter writes strings with a length prefix, so ReadString on the reading side
            // gets back exactly this header.
            writer.Write(Assembly.GetExecutingAssembly().FullName); //start and version check
            Write(root, writer, context);
        }
        
        /// <summary>
        /// The context passed here should start empty and carry the same Binding rules as the
        /// writing side, because members are looked up by name with those flags.
        /// </summary>
        public static object Deserialize(Stream stream, BinarySerializationContext context)
        {
            BinaryReader reader = new BinaryReader(stream);
            string asmblyVersion = reader.ReadString(); //assemvly version check
            if (asmblyVersion != Assembly.GetExecutingAssembly().FullName)
               throw new NotSupportedException("The version of the serialized data ("+asmblyVersion+") is not compatible with this version(" +
                    Assembly.GetExecutingAssembly().FullName + ") of the binary serializer.");
            object result = Read(reader, context);
            return result;
        }

        private static object Read(BinaryReader reader, BinarySerializationContext context)
        {
            // Each value begins with its tag byte; tags not handled in this switch fall through to
            // ReadPrimitive.
            byte typeNum = reader.ReadByte();
            switch (typeNum)
            {
                case IsNull:
                    return null;
                case objectTypeNum:
                    // The order here mirrors Write: instance ID, type definition, field count with
                    // name/value pairs, then property count with name/value pairs.
                    int instanceID = reader.ReadInt32();
                    Type objectType = ReadTypeDef(reader,context);
                    object result = objectType.Assembly.CreateInstance(objectType.FullName);
                    // Registered before any member is read, so a member that points back to this
                    // object arrives as an instance tag and finds it already in the context.
                    context.AddInstance(result, instanceID);
                    int fieldsCount = reader.ReadInt32();
                    for (int i = 0; i < fieldsCount; i++)
                    {
                        // Each member is looked up by its written name with this context's Binding
                        // flags for the type, so those flags must find the same members the writer
                        // found.
                        FieldInfo info = objectType.GetField(reader.ReadString(),context.Binding.GetFlags(objectType));
                        info.SetValue(result, Read(reader, context));
                    }
                    fieldsCount = reader.ReadInt32();
                    for (int i = 0; i < fieldsCount; i++)
                    {
                        PropertyInfo info = objectType.GetProperty(reader.ReadString(), context.Binding.GetFlags(objectType));
                        info.SetValue(result, Read(reader,context), null);
                    }
                    return result;
                case arrayTypeNum:
                    instanceID = reader.ReadInt32();
                    // For arrays the type definition is the element type, not the array type,
                    // matching what Write stores.
                    Type arrayType = ReadTypeDef(reader, context);
                    int arrayLength = reader.ReadInt32();
                    // Created at full length and registered before its elements are read, so an
                    // element that refers back to the array resolves.
                    Array array = Array.CreateInstance(arrayType, arrayLength);
                    context.AddInstance(array, instanceID);
                    for (int i = 0; i < arrayLength; i++)
                    {
                        array.SetValue(Read(reader,context), i);
                    }
                    return array;
                case listTypeNum:
                    instanceID = reader.ReadInt32();
                    Type listType = ReadTypeDef(reader, context);
                    // Created through the list type's parameterless constructor, then filled with
                    // Add in the written order.
                    IList list = (IList)listType.Assembly.CreateInstance(listType.FullName);
                    context.AddInstance(list, instanceID);
                    int listCount = reader.ReadInt32();
                    for (int i = 0; i < listCount; i++)
                    {
                        list.Add(Read(reader, context));
                    }
                    return list;
                case instanceTypeNum:
                    instanceID = reader.ReadInt32();
                    // A back-reference returns the object already registered under this ID; an ID
                    // not yet registered throws ArgumentException.
                    return context.GetInstance(instanceID);
                case dictionaryTypeNum:

                    instanceID = reader.ReadInt32();
                    Type dictionaryType = ReadTypeDef(reader, context);
                    IDictionary dictionary = (IDictionary)dictionaryType.Assembly.CreateInstance(dictionaryType.FullName);
                    context.AddInstance(dictionary, instanceID);
                    int dictionaryItemCount = reader.ReadInt32();
                    for (int i = 0; i < dictionaryItemCount; i++)
                    {
                        DictionaryEntry deserializedKeyValuePair = new DictionaryEntry();
                        // The key and the value are each full values, so either can be a nested
                        // object or a back-reference.
                        deserializedKeyValuePair.Key = Read(reader, context);
                        deserializedKeyValuePair.Value = Read(reader, context);
                        dictionary.Add(deserializedKeyValuePair.Key, deserializedKeyValuePair.Value);
                    }
                    return dictionary;
                default:
                    return ReadPrimitive(typeNum, reader, context);
            }
        }

        /// <summary>
        /// Reads the payload for a primitive tag. The switch covers tags 2 to 16, and any other
        /// byte throws NotSupportedException.
        /// </summary>
        private static object ReadPrimitive(byte typeNum, BinaryReader reader, BinarySerializationContext context)
        {
            switch (typeNum)
            {
                case boolTypeNum:
                    return reader.ReadBoolean();
                case byteTypeNum:
                    return reader.ReadByte();
                case charTypeNum:
                    return reader.ReadChar();
                case decimalTypeNum:
                    // Decimals are stored as a double, and this converts the double back to
                    // decimal.
                    return (decimal)reader.ReadDouble();
                case doubleTypeNum:
                    return reader.ReadDouble();
                case floatTypeNum:
                    return reader.ReadSingle();
                case intTypeNum:
                    return reader.ReadInt32();
                case longTypeNum:
                    return reader.ReadInt64();
                case sbyteTypeNum:
                    return reader.ReadSByte();
                case shortTypeNum:
                    return reader.ReadInt16();
                case stringTypeNum:
                    return reader.ReadString();
                case uintTypeNum:
                    return reader.ReadUInt32();
                case ulongTypeNum:
                    return reader.ReadUInt64();
                case ushortTypeNum:
                    return reader.ReadUInt16();
                case intPtrTypeNum:
                    // IntPtr is stored as a 64-bit value whatever the platform's pointer size.
                    return new IntPtr(reader.ReadInt64());
                default:
                    throw new NotSupportedException("Invalid ValueTypeNum:" + typeNum);
            }
        }

        private static Type ReadTypeDef(BinaryReader reader, BinarySerializationContext context)
        {
            Type type;
            // The status and the ID are always both present; the name follows only for an uncached
            // definition.
            byte typeDefStatus = reader.ReadByte();
            int typeDefID = reader.ReadInt32();
            if (typeDefStatus == NotCachedTypeDef)
            {
                string typeName = reader.ReadString();
                // Resolves the type from the assembly-qualified name the writer stored, then
                // registers it under the written ID so later cached references find it.
                type = Type.GetType(typeName);
                context.AddTypeDef(type,typeDefID);
            }
            else
            {
                // A cached definition refers to an ID registered earlier in this same stream.
                type = context.GetTypeDef(typeDefID);
            }
            return type;
        }

        private static void Write(object obj, BinaryWriter writer, BinarySerializationContext context)
        {
            if (obj == null)
            {
                writer.Write(IsNull);
                return;
            }
            Type objType = obj.GetType();
            // Strings and decimals are grouped with primitives, so they never get instance IDs and
            // a repeated value is written in full each time.
            if (objType.IsPrimitive || objType == typeof(string) || objType == typeof(decimal))
            {
                WritePrimitive(objType, obj, writer);
                return;
            }
            if (objType.IsEnum)
            {
                // Enums are written as their underlying integral type, so reading gives back the
                // plain integer rather than the enum value.
                WritePrimitive(Enum.GetUnderlyingType(objType), obj, writer);
                return;
            }
            // Checked only after primitives and enums, so this applies to arrays, lists,
            // dictionaries and objects already seen in this context.
            if (context.ContainsInstance(obj)) 
            {
                writer.Write(instanceTypeNum);
                writer.Write(context.GetInstanceID(obj));
                return;
            }
            // Arrays have Array as their base type; an array with a rank above 1 is rejected
            // below.
            if (objType.BaseType == typeof(Array))
            {
                if(objType.GetArrayRank()>1)
                    throw new NotSupportedException("Multiple dimension arrays are not supported.");
                writer.Write(arrayTypeNum);
                // The ID is added before the elements are written, so an element that refers back
                // to this array is written as a reference instead of recursing forever.
                writer.Write(context.AddInstance(obj));
                IList list = (IList)obj;
                // Writes the element type, which the read side passes to Array.CreateInstance.
                WriteTypeDef(objType.GetElementType(), writer, context);
                writer.Write(list.Count);
                foreach (object item in list)
                {
                    Write(item, writer, context);
                }
            }
            else
            {
                // Arrays also implement IList but are handled above, so only other list types
                // reach this branch. The whole list type is written so the reader can construct
                // it.
                if (Helper.Contains(objType.GetInterfaces(), typeof(IList)))
                {
                    writer.Write(listTypeNum);
                    writer.Write(context.AddInstance(obj));
                    WriteTypeDef(objType, writer, context);

                    IList list = (IList)obj;
                    writer.Write(list.Count);
                    foreach (object item in list)
                    {
                        Write(item, writer, context);
                    }
                }
                else
                {
                    // Checked after IList, so a type that implements both interfaces is written as
                    // a list.
                    if (Helper.Contains(objType.GetInterfaces(), typeof(IDictionary)))
                    {
                        writer.Write(dictionaryTypeNum);
                        writer.Write(context.AddInstance(obj));
                        WriteTypeDef(objType, writer, context);

                        IDictionary dictionary = (IDictionary)obj;
                        writer.Write(dictionary.Count);
                        // Writes each key followed by its value, so the count is followed by
                        // alternating key and value records.
                        foreach (DictionaryEntry pair in dictionary)
                        {
                            Write(pair.Key, writer, context);
                            Write(pair.Value, writer, context);
                        }
                    }
                    else
                    {
                        // Any other object is written as its tag, ID and type, then its fields and
                        // properties by name.
                        writer.Write(objectTypeNum);
                        writer.Write(context.AddInstance(obj));
                        WriteTypeDef(objType, writer, context);

                        // The Binding flags decide which fields are included; with the default
                        // rule that means public instance fields only.
                        FieldInfo[] fields = objType.GetFields(context.Binding.GetFlags(objType));
                        writer.Write(fields.Length);
                        foreach (FieldInfo field in fields)
                        {
                            writer.Write(field.Name);
                            Write(field.GetValue(obj), writer, context);
                        }
                        // Only properties with both a getter and a setter and no index parameters
                        // are written, because Read sets each one back and indexers need
                        // arguments.
                        PropertyInfo[] properties = Helper.Where(objType.GetProperties(context.Binding.GetFlags(objType)),
                            p => p.CanWrite && p.CanRead && p.GetIndexParameters().Length==0);
                        writer.Write(properties.Length);
                        foreach (var property in properties)
                        {
                            writer.Write(property.Name);
                            Write(property.GetValue(obj,null), writer, context);
                        }
                    }
                }
            }
        }

        private static void WriteTypeDef(Type type, BinaryWriter writer, BinarySerializationContext context)
        {
            // A type already in the context costs a status byte and a 4-byte ID; its first
            // occurrence also writes the assembly-qualified name. For two objects of one class,
            // the first writes 0, its ID and the name, and the second writes 1 and the same ID.
            if (context.ContainsTypeDef(type))
            {
                writer.Write(cachedTypeDef);
                writer.Write(context.GetTypeDefID(type));
            }
            else
            {
                writer.Write(NotCachedTypeDef);
                writer.Write(context.AddTypeDef(type));
                writer.Write(type.AssemblyQualifiedName);
            }
        }

        /// <summary>
        /// Writes the tag for the given type, then its value through the matching BinaryWriter
        /// overload. For enums, t is the underlying type while obj is still the enum value. Any
        /// type not listed throws NotSupportedException.
        /// </summary>
        private static void WritePrimitive(Type t, object obj, BinaryWriter writer)
        {
            if (t == typeof(bool))
            {
                writer.Write(boolTypeNum);
                writer.Write((bool)obj);
            }
            else
            {
                if (t == typeof(byte))
                {
                    writer.Write(byteTypeNum);
                    writer.Write((byte)obj);
                }
                else
                {
                    if (t == typeof(char))
                    {
                        writer.Write(charTypeNum);
                        writer.Write((char)obj);
                    }
                    else
                    {
                        if (t == typeof(decimal))
                        {
                            writer.Write(decimalTypeNum);
                            // Converted to double for storage; ReadPrimitive casts it back to
                            // decimal.
                            writer.Write((double)(decimal)obj);
                        }
                        else
                        {
                            if (t == typeof(double))
                            {
                                writer.Write(doubleTypeNum);
                                writer.Write((double)obj);
                            }
                            else
                            {
                                if (t == typeof(float))
                                {
                                    writer.Write(floatTypeNum);
                                    writer.Write((float)obj);
                                }
                                else
                                {
                                    if (t == typeof(int))
                                    {
                                        writer.Write(intTypeNum);
                                        writer.Write((int)obj);
                                    }
                                    else
                                    {
                                        if (t == typeof(long))
                                        {
                                            writer.Write(longTypeNum);
                                            writer.Write((long)obj);
                                        }
                                        else
                                        {
                                            if (t == typeof(sbyte))
                                            {
                                                writer.Write(sbyteTypeNum);
                                                writer.Write((sbyte)obj);
                                            }
                                            else
                                            {
                                                if (t == typeof(short))
                                                {
                                                    writer.Write(shortTypeNum);
                                                    writer.Write((short)obj);
                                                }
                                                else
                                                {
                                                    if (t == typeof(string))
                                                    {
                                                        writer.Write(stringTypeNum);
                                                        writer.Write((string)obj);
                                                    }
                                                    else
                                                    {
                                                        if (t == typeof(uint))
                                                        {
                                                            writer.Write(uintTypeNum);
                                                            writer.Write((uint)obj);
                                                        }
                                                        else
                                                        {
                                                            if (t == typeof(ulong))
                                                            {
                                                                writer.Write(ulongTypeNum);
                                                                writer.Write((ulong)obj);
                                                            }
                                                            else
                                                            {
                                                                if (t == typeof(ushort))
                                                                {
                                                                    writer.Write(ushortTypeNum);
                                                                    writer.Write((ushort)obj);
                                                                }
                                                                else
                                                                {
                                                                    if (t == typeof(IntPtr))
                                                                    {
                                                                        writer.Write(intPtrTypeNum);
                                                                        // Written as Int64 so the value has the same width
                                                                        // in 32-bit and 64-bit processes.
                                                                        writer.Write(((IntPtr)obj).ToInt64());
                                                                    }
                                                                    else
                                                                        throw new NotSupportedException("Type " + t + " is not supported.");
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
