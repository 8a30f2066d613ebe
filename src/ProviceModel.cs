/*
 * Pairs an integer id with a name; its string form is the name alone.
 */
using System;

namespace JalsaVel
{
    public class ProviceModel
    {
        public Int32 id;
        public string Name;

        public override string ToString()
        {
            return Name;
        }
    }
}
