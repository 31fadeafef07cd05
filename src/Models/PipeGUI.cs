/*
 * Holds one settable name string and nothing else.
 */
using System;

namespace MELDERIA.TubePipe.Models
{
    public class PipeGUI
    {
        private String _name;
        public PipeGUI()
        {

        }

        public String Name { get { return _name; } set { _name = value; } }
    }
}
