/*
 * Attribute that accepts a string argument and keeps nothing from it.
 */
using System;

namespace MELDERIA.TubePipe
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
