/*
 * Holds a settable list of poster strings, null until assigned.
 */
using System.Collections.Generic;
using _169E4A3E;
namespace _15C6DD6D9
{
    public class T_951AB390 : T_F53DDC15
    {
        public List<string> posters
        {
            get;
            set;
        }
    }
}
