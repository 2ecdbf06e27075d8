/*
 * Drives the Photon connection and matchmaking sequence and reports its outcomes to the
 * NetworkController singleton. Connect starts the session. Once the master server answers, the
 * client tries to join a random room. If no room is available, it creates one for up to five
 * players. Joining, leaving, other players leaving and connection failures are each logged through
 * NetworkDebug and forwarded to NetworkController, which holds the session state.
 */
using UnityEngine;
using System;

namespace Multiplayer {
    public class ConnectionController : Photon.MonoBehaviour {
        // MonoBehaviour
        public byte version = 1;
        public float reconnectInterval = 0.5f;


        // Pravite Methods
        // MonoBehaviour
        void Awake() {
            // With lobby auto-join off, PUN goes from the connect call straight to
            // OnConnectedToMaster, which is where matchmaking starts.
            PhotonNetwork.autoJoinLobby = false; // not necessary
        }

        public void Setup() {
        }

        public void Connect() {
            // Photon only matches clients that use the same game version string, so with version 1
            // this connects as "v1". Bumping the field separates players of different builds.
            PhotonNetwork.ConnectUsingSettings("v"+version.ToString());
        }
        // MonoBehaviour
        public virtual void OnConnectedToMaster() {
            NetworkDebug.Instance.Log("Connected to Master & Join Random");
            PhotonNetwork.JoinRandomRoom();
        }

        // MonoBehaviour
        public virtual void OnPhotonRandomJoinFailed() {
            NetworkDebug.Instance.Log("Join Random Fail & Create new");
            RoomOptions roomOpt = new RoomOptions();
            // Five matches the five color slots NetworkController hands out in setPlayerAndNotify.
            roomOpt.maxPlayers = 5;
            // A null room name lets the server generate one.
            PhotonNetwork.CreateRoom(null, roomOpt, null); // completly random
        }

        // MonoBehaviour
        public virtual void OnCreatedRoom() {
        }

        // MonoBehaviour
        public virtual void OnJoinedRoom() {
            NetworkDebug.Instance.Log("Joined Room");
            NetworkController.Instance.ConnectedToRoom();
        }

        // MonoBehaviour
        public virtual void OnLeftRoom() {
            NetworkDebug.Instance.Log("Left Room");
            NetworkController.Instance.DisconnectedFromRoom();
        }

        // MonoBehaviour
        public virtual void OnDisconnectedFromPhoton() {
            NetworkDebug.Instance.Log("Disconnected");
        }
        // MonoBehaviour
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer g_player) {
            NetworkDebug.Instance.Log("Player Left: " + g_player.name);
            NetworkController.Instance.RemovePlayer(g_player);
        }

        // MonoBehaviour
        public virtual void OnPhotonMaxCccuReached () {
            NetworkDebug.Instance.Log("Server Full");
            NetworkController.Instance.DisconnectedFromPhoton();
        }

        // MonoBehaviour
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
            NetworkDebug.Instance.Log("Create Room Failed");
            // A failed room creation is treated the same as losing the connection, which puts
            // NetworkController into its error state.
            NetworkController.Instance.DisconnectedFromPhoton();
        }

        // MonoBehaviour
        public virtual void OnFailedToConnectToPhoton (DisconnectCause g_mes) {
            NetworkDebug.Instance.Log("Connction Failed: " + g_mes.ToString());
            NetworkController.Instance.DisconnectedFromPhoton();
        }
    }
}
