// Stand-in for the instrument drivers: the direct I/O interface and a simulated instrument that
// answers each query with the reply it was given.
using System.Collections.Generic;

namespace Agilent.Etms.Drivers.Interfaces
{
    public interface IDirectIO
    {
        void WriteDevice(string command);
        void ReadDevice(ref string reply);
    }

    public class SimulatedInstrument : IDirectIO
    {
        private Dictionary<string, string> mReplies;
        private string mLastQuery = "";

        public SimulatedInstrument(Dictionary<string, string> replies)
        {
            mReplies = replies;
        }

        public void WriteDevice(string command)
        {
            mLastQuery = command;
        }

        /// <summary>
        /// Reads the reply to the last query written, "" for one it was not given.
        /// </summary>
        public void ReadDevice(ref string reply)
        {
            if (!mReplies.TryGetValue(mLastQuery, out reply))
                reply = "";
        }
    }
}
