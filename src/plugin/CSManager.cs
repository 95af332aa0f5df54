/*
 * Declares an empty class that has only a parameterless constructor and no state.
 */
using System.Net.Sockets;

namespace com.alrivex.battlecat.plugin
{
    public class CSManager
    {
        public CSManager()
        {
        }
    }
}
