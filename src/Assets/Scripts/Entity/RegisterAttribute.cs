/*
 * Defines a custom attribute that stores the name string passed to its constructor, unchanged, in
 * Name.
 */
using System;

namespace Assets.Scripts.Entity
{
    public class RegisterAttribute : Attribute
    {
        public string Name { get; private set; }
        public RegisterAttribute(string name)
        {
            this.Name = name;
        }
    }
}
