/*
 * Keeps the lookup tables that one serialize or deserialize pass needs. It maps object instances
 * to integer IDs and types to integer type-definition IDs, and it holds the Binding that decides
 * which members are written. The writer assigns IDs with the auto-numbering adds, starting at 0
 * and counting up. The reader registers the IDs it reads with the explicit-ID overloads, so both
 * sides end with matching tables. A context keeps growing across calls, so reusing one makes
 * objects from earlier calls appear as back-references.
 */
using System;
using System.Collections.Generic;

namespace VelnoZo.BinarySerializer7
{
    public class BinarySerializationContext
    {
        private int NextInstanceID = 0;
        private int NextTypeDefID = 0;

        private Dictionary<Type, int> TypeTableByType = new Dictionary<Type, int>();
        private Dictionary<int, Type> TypeTableByID = new Dictionary<int, Type>();
        /// <summary>
        /// Uses the default comparer, so an object whose Equals and GetHashCode make it equal to an
        /// earlier one is found as that earlier instance.
        /// </summary>
        private Dictionary<object, int> InstancesByInstance = new Dictionary<object, int>();
        private Dictionary<int, object> InstancesByID = new Dictionary<int, object>();

        public BinarySerializationContext()
        {
            Binding = new Binding();
        }
        internal bool ContainsInstance(object obj) 
        { 
            return InstancesByInstance.ContainsKey(obj);
        }
        internal int GetInstanceID(object obj) 
        {
            if(!ContainsInstance(obj))
                throw new ArgumentException("You need to add the object first to assign an id to it");
            return InstancesByInstance[obj];
        }
        /// <summary>
        /// Hands out the next ID and records the pair in both tables: the first call returns 0 and
        /// the second returns 1. Adding the same object twice throws from Dictionary.Add.
        /// </summary>
        internal int AddInstance(object obj) 
        { 
            int ID = NextInstanceID;
            NextInstanceID++;
            InstancesByInstance.Add(obj, ID);
            InstancesByID.Add(ID,obj);
            return ID;
        }

        internal bool ContainsTypeDef(Type type) 
        { 
            return TypeTableByType.ContainsKey(type); 
        }
        internal int GetTypeDefID(Type type)
        {
            if (!ContainsTypeDef(type))
                throw new ArgumentException("You need to add the typeDef first to assign an id to it");
            return TypeTableByType[type];
        }
        internal int AddTypeDef(Type type) 
        {
            int ID = NextTypeDefID;
            NextTypeDefID++;
            TypeTableByType.Add(type, ID);
            TypeTableByID.Add(ID, type);
            return ID;
        }
        /// <summary>
        /// Used while reading, where the ID comes from the stream; a type or ID already present
        /// throws instead of being overwritten.
        /// </summary>
        internal void AddTypeDef(Type type, int ID)
        { 
            if(TypeTableByType.ContainsKey(type) || TypeTableByType.ContainsValue(ID))
                throw new ArgumentException("The id is not unique or the typedef has already been added");
            TypeTableByType.Add(type, ID);
            TypeTableByID.Add(ID, type);
        }
        public Binding Binding { get; set; }

        internal Type GetTypeDef(int typeDefID)
        {
            if (!TypeTableByID.ContainsKey(typeDefID))
                throw new ArgumentException("ID not found");
            return TypeTableByID[typeDefID];
        }

        internal void AddInstance(object result, int instanceID)
        {
            if (InstancesByInstance.ContainsKey(result) || InstancesByInstance.ContainsValue(instanceID))
                throw new ArgumentException("The id is not unique or the object has already been added");
            InstancesByInstance.Add(result, instanceID);
            InstancesByID.Add(instanceID, result);
        }

        internal object GetInstance(int instanceID)
        {
            if (!InstancesByID.ContainsKey(instanceID))
                throw new ArgumentException("ID not found");
            return InstancesByID[instanceID];
        }

        /// <summary>
        /// Returns a new context on each access, so no IDs or type definitions carry over between
        /// calls that use it.
        /// </summary>
        public static BinarySerializationContext Empty 
        { 
            get 
            { 
                return new BinarySerializationContext(); 
            } 
        }
    }
}
