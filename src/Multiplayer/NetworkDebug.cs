/*
 * Singleton that the multiplayer classes call with debug and status messages. It holds two UI text
 * areas and a line count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Multiplayer {
    public class NetworkDebug : SingleInstance<NetworkDebug> {
        public Text debugArea;
        public Text statusArea;
        public int lines = 10;
        public void Log(string g_mes) {
        }

        public void StatusLog(string g_mes) {
        }
    }
}
