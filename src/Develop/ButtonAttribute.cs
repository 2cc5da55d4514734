/*
 * Attribute that tags a field with a function name, a display name and arguments. One field can
 * carry several of these, and each one keeps its values in read-only properties.
 */
using UnityEngine;
using System;

namespace UnityGame.Develop
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public sealed class ButtonAttribute : PropertyAttribute
    {
        public ButtonAttribute(string function, string name, params object[] parameters)
        {
            Function = function;
            Name = name;
            Parameters = parameters;
        }

        public string Function { get; private set; }
        public string Name { get; private set; }
        public object[] Parameters { get; private set; }
    }
}
