/*
 * Chooses the reflection BindingFlags used to find the fields and properties written for each
 * type. It uses a per-type rule if one was added for that exact type, and otherwise the general
 * rule, which starts as public instance members.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VelnoZo.BinarySerializer7
{
    public class Binding
    {
        public Binding()
        {
            GeneralRule = BindingFlags.Public | BindingFlags.Instance;
        }

        public void AddRule(BindingFlags flags, params Type[] types)
        {
            foreach (Type item in types)
            {
                // Adding a rule for a type that already has one throws, because Dictionary.Add
                // rejects duplicate keys.
                specialRules.Add(item, flags);
            }
        }

        internal Dictionary<Type, BindingFlags> specialRules = new Dictionary<Type, BindingFlags>();

        public BindingFlags GeneralRule { get; set; }

        internal BindingFlags GetFlags(Type t)
        {
            if (specialRules.ContainsKey(t))
                return specialRules[t];
            else
                return GeneralRule;
        }
    }
}
