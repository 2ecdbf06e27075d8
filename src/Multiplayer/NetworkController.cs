/*
 * Central multiplayer singleton that owns the session state, the list of players in the room and
 * the per-player data kept as Photon custom properties. Start runs Setup and then Connect. After
 * that, ConnectionController callbacks move the state to IN_ROOM, IDLE or ERROR. Local game events
 * go out through SyncController. The RPCs that SyncController receives come back into the "Called
 * by sync controller" methods here. Most of these hand the event on to GameNetHandle through its
 * N2G_ methods. Reads of player record, color, progress and clear time depend on
 * setPlayerAndNotify having published those properties first.
 */
using UnityEngine;
using System;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;


namespace Multiplayer {
    public class NetworkController : SingleInstance<NetworkController> {
        /// <summary>
        /// State changes in this file: IDLE on Awake or on leaving a room, CONNECTING in Connect,
        /// IN_ROOM on joining, PREPARATION when the countdown RPC arrives, PLAYING in
        /// LocalPlayerStartingPlay, HALT after the local player fails or clears, and ERROR through
        /// DisconnectedFromPhoton.
        /// </summary>
        public enum NETWORK_STATS {
            NETWORK_IDLE,
            NETWORK_CONNECTING,
            NETWORK_IN_ROOM, 
            NETWORK_PREPARATION,
            NETWORK_READY,
            NETWORK_PLAYING,
            NETWORK_HALT,
            NETWORK_ERROR,
            NUM_STATS,
            UNSIGNED
        }

        /// <summary>
        /// The ordinal of each color (0 to 4) is stored as an int under key_playerColor. It is also
        /// the slot index used by setPlayerAndNotify.
        /// </summary>
        public enum NETWORK_PLAYERCOLOR {
            NETWORK_PLAYER_WHITE,
            NETWORK_PLAYER_YELLOW,
            NETWORK_PLAYER_RED,
            NETWORK_PLAYER_BLUE,
            NETWORK_PLAYER_GREE,
            NUM_STATS,
            UNSIGNED
        }

        /// <summary>
        /// Values stored under these keys: record is an int, color is an int ordinal, progress is a
        /// float, and clear time is a float that starts at -1.
        /// </summary>
        public const string key_playerRecord = "_netplayer_record";
        public const string key_playerColor = "_netplayer_color";
        public const string key_playerProgress = "_netplayer_progress";
        public const string key_playerClearTime = "_netplayer_clearTime";

        private ConnectionController _connectionCtrl;
        private SyncController _syncCtrl;

        private NETWORK_STATS _state;
        /// <summary>
        /// Holds the local player first, then the others in the order they were seen.
        /// GetPlayerLocalIndex returns a position in this list.
        /// </summary>
        private ArrayList _netPlayers;
        /// <summary>
        /// Both times are PhotonNetwork.time values, which is server-synchronized time in seconds.
        /// </summary>
        private double _joinRoomTime;
        private double _gameStartTime;

        // Properties
        public NETWORK_STATS State{
            get { return _state; }
        }
        public PhotonPlayer[] NetPlayers{
            // Returns a new array on each call, so callers cannot change the internal list through
            // it.
            get { return (PhotonPlayer[]) _netPlayers.ToArray(typeof(PhotonPlayer)); }
        }
        public int NetPlayersNum{
            get { return _netPlayers.Count; }
        }
        public double JoinRoomTime{
            get { return _joinRoomTime; }
        }
        public double GameStartTime{
            get {return _gameStartTime; }
        }
        // Public Methods
        // MonoBehaviour

        void Awake() {
            // Both controllers are looked up as children with these exact names. If a child is
            // missing, Find returns null and the .gameObject access throws.
            _connectionCtrl = this.transform.Find("ConnectionController").gameObject.GetComponent<ConnectionController>();
            _syncCtrl = this.transform.Find("SyncController").gameObject.GetComponent<SyncController>();
            _state = NETWORK_STATS.NETWORK_IDLE; // init

            _netPlayers = new ArrayList(5);
            // The message queue must be running for incoming RPCs and property updates to be
            // dispatched.
            PhotonNetwork.isMessageQueueRunning = true;
        }

        /// <summary>
        /// Start runs after Awake, so both controller references are set before Setup and Connect
        /// use them.
        /// </summary>
        void Start() {
            Setup();
            Connect();
        }

        void OnDestroy() {
            Reset();
            Disconnect();
        }

        /// <summary>
        /// Only starts from IN_ROOM. It closes the room to further joins, then sends buffered
        /// countdown and init RPCs to everyone, including this client. The countdown RPC also moves
        /// this client to PREPARATION, so a repeated call lands in the second branch.
        /// </summary>
        public void LocalPlayerReadyToPlay() {
            if (_state == NETWORK_STATS.NETWORK_IN_ROOM) {
                NetworkDebug.Instance.Log("local player ready to play");
                PhotonNetwork.room.open = false;
                _syncCtrl.NotifyAllPlayersToStartCountDown();
                _syncCtrl.NotifyAllPlayersToInitGameWithSetting(generateGameInitParameter());
            } else if (_state == NETWORK_STATS.NETWORK_PREPARATION) {
                NetworkDebug.Instance.Log("already in preparation");
            } else {
                NetworkDebug.Instance.Log("not ready to start");
                DialogManager.Instance.SetLabel("Yes", "No", "OK");
                DialogManager.Instance.ShowSubmitDialog("Error", "Network is not reachable.", (bool result) => {
                        if (result) {
                            ReloadMultiScene();
                        }
                });
                // The coroutine is started by name, so it can be stopped by name with
                // StopCoroutine.
                StartCoroutine("Network_DisConnect");
            }
        }

        public IEnumerator Network_DisConnect() {
            // Waits ten seconds, then repeats the same dialog. Choosing Yes reloads the
            // multiplayer scene.
            yield return new WaitForSeconds(10.0f);
            DialogManager.Instance.SetLabel("Yes", "No", "OK");
            DialogManager.Instance.ShowSubmitDialog("Error", "Network is not reachable.", (bool result) => {
                    if (result) {
                        ReloadMultiScene();
                    }
            });
        }

        public void ReloadMultiScene() {
            // The scene is loaded by name, so "MainMultiplayer" must be in the build settings.
            Application.LoadLevel("MainMultiplayer");
        }

        public void LocalPlayerStartingPlay() {
            NetworkDebug.Instance.Log("local player is starting play");
            // This start time is the reference for LocalPlayerSetClearTime.
            _gameStartTime = PhotonNetwork.time;
            NetworkDebug.Instance.Log("game start time: " + _gameStartTime);
            _state = NETWORK_STATS.NETWORK_PLAYING;
            //notify readyplay
            GameNetHandle.Instance.N2G_StartPlay();
        }

        public void CreateNewRotateTarget(GameObject g_target) {
            _syncCtrl.NotifyOthersCreateNewRotateTarget(PhotonNetwork.player, g_target);
        }

        public void DestroyGameObjectOnNet(GameObject g_target) {
            // The target must carry a PhotonView. PhotonTargets.All includes this client, so the
            // local copy is removed through FindAndDestroyTargetWithId like the others.
            _syncCtrl.NotifyAllToDestoryTargetWithId(g_target.GetPhotonView().viewID);
        }

        public void LocalPlayerClearTarget(int g_targetIndex) {
            _syncCtrl.NotifyOthersPlayerClearTarget(PhotonNetwork.player, g_targetIndex);
        }

        public void LocalPlayerFailAtTarget(int g_targetIndex) {
            // HALT is set before notifying the others, so this client's state already reflects the
            // failure when the RPC goes out.
            _state = NETWORK_STATS.NETWORK_HALT;
            _syncCtrl.NotifyOthersPlayerFailAtTarget(PhotonNetwork.player, g_targetIndex);
        }

        public void LocalPLayerCleardGame() {
            _state = NETWORK_STATS.NETWORK_HALT;
            _syncCtrl.NotifyOthersPlayerClearGame(PhotonNetwork.player);
        }

        public void LocalPLayerUseItem(GameNetHandle.MULTIPLAYER_ITEM g_item) {
            _syncCtrl.NotifyOthersPlayerUseItem(PhotonNetwork.player, g_item);
        }

        public void LocalPlayerSetClearTime() {
            // The player's property table is edited and then published with SetCustomProperties so
            // other clients receive it.
            Hashtable playerProp = PhotonNetwork.player.customProperties;
            // Elapsed server time since start, narrowed to float. For example, start 100.0 and now
            // 163.5 gives 63.5.
            playerProp[key_playerClearTime] = (float) (PhotonNetwork.time - _gameStartTime);
            NetworkDebug.Instance.Log(" local player end game at time : " + playerProp[key_playerClearTime]);
            PhotonNetwork.player.SetCustomProperties(playerProp);
        }

        public string GetPlayerName(PhotonPlayer g_player) {
            return g_player.name;
        }

        public int GetPlayerRecord(PhotonPlayer g_player){
            // These getters cast the stored objects directly. They assume the player has already
            // published the properties in setPlayerAndNotify.
            return (int) g_player.customProperties[key_playerRecord];
        }

        public NETWORK_PLAYERCOLOR GetPlayerColor(PhotonPlayer g_playre) {
            return (NETWORK_PLAYERCOLOR) g_playre.customProperties[key_playerColor];
        }

        public int GetPlayerLocalIndex(PhotonPlayer g_player) {
            // Returns -1 when the player is not in the list, following ArrayList.IndexOf.
            return _netPlayers.IndexOf(g_player);
        }

        public float GetPlayerProcess(PhotonPlayer g_player) {
            return (float) g_player.customProperties[key_playerProgress];
        }
        public float GetPlayerClearTime(PhotonPlayer g_player) {
            return (float) g_player.customProperties[key_playerClearTime];
        }

        /// <summary>
        /// Progress is (z - railway.x) divided by the length of the railway vector. For a railway
        /// of (10, 110), the length is about 110.45, so z = 65 gives 55 / 110.45, about 0.498.
        /// </summary>
        public void ReportLocalPlayerProgress(float g_z) {
            Vector2 railway = GameNetHandle.Instance.GameRailwayDimention;
            Hashtable playerProp = PhotonNetwork.player.customProperties;
            playerProp[key_playerProgress] = (g_z - railway.x) / railway.magnitude;
            // ProgressSyncView calls this once a second for a locally owned target.
            PhotonNetwork.player.SetCustomProperties(playerProp);
        }

        public void StartPlayWhenNotReady() {

        }

        // Called by connection controller

        public void ConnectedToRoom() {
            // The join time is recorded before the player list is rebuilt and the others are
            // notified.
            _state = NETWORK_STATS.NETWORK_IN_ROOM;
            _joinRoomTime = PhotonNetwork.time;
            NetworkDebug.Instance.Log("join room time: " + _joinRoomTime);
            setPlayerAndNotify();
        }
        public void DisconnectedFromRoom() {
            _state = NETWORK_STATS.NETWORK_IDLE;
        }

        public void AddPlayer(PhotonPlayer g_player) {
            // Called from the RPC a newly joined client sends. Appending keeps the list in join
            // order after the local player.
            _netPlayers.Add(g_player);
            NetworkDebug.Instance.Log("get player properties: ");
            NetworkDebug.Instance.Log("  record: " + g_player.customProperties[key_playerRecord]);
            NetworkDebug.Instance.Log("  color: " + g_player.customProperties[key_playerColor]);
            GameNetHandle.Instance.N2G_PlayerJoinRoom(g_player);
        }

        public void RemovePlayer(PhotonPlayer g_player) {
            // ArrayList.Remove does nothing if the player was never added.
            _netPlayers.Remove(g_player);
            GameNetHandle.Instance.N2G_PlayerLeftRoom(g_player);
        }

        public void DisconnectedFromPhoton() {
            // ConnectionController routes max-CCU, create-room failure and connect failure here.
            _state = NETWORK_STATS.NETWORK_ERROR;
            GameNetHandle.Instance.N2G_DisconnectedFromPhoton();
        }
        // Called by sync controller
        public void StartCountDown() {
            NetworkDebug.Instance.Log("begin preparation and start count down");
            // Reached through the AllBuffered RPC on every client, including the one that called
            // LocalPlayerReadyToPlay.
            _state = NETWORK_STATS.NETWORK_PREPARATION;
            GameNetHandle.Instance.N2G_StartCountDown();
        } 

        public void InitGameWithSettings(int[] g_param) {
            NetworkDebug.Instance.Log("get param and initing game scene :");
            GameNetHandle.Instance.N2G_InitGameSceneUsingSettings(g_param);
        }

        public void CreateRotateTargetForPlayer(PhotonPlayer g_player, int g_targetObjectId, Vector3 g_pos, int g_pViewId) {
            // The remote copy is built locally and then given the creator's view id. This keeps it
            // tied to the same PhotonView across clients.
            GameObject target = GameNetHandle.Instance.N2G_CreateRotateTargetForPlayer(g_player, g_targetObjectId, g_pos);
            _syncCtrl.AttachNetComponetsToRotateTargetForPlayer(g_player, target, g_pViewId);
        }

        public void FindAndDestroyTargetWithId(int g_pViewId) {
            // PhotonView.Find returns null once no view has that id, so a second destroy request
            // does nothing.
            if (PhotonView.Find(g_pViewId) != null) {
                Destroy(PhotonView.Find(g_pViewId).gameObject);
            }
        }

        public void AnotherPlayerClearTarget(PhotonPlayer g_player, int g_targetIndex) {
            NetworkDebug.Instance.Log(g_player.name + " cleard one target: " + g_targetIndex);
            GameNetHandle.Instance.N2G_AnotherPlayerClearTarget(g_player, g_targetIndex);
        }

        public void AnotherPlayerFailedAtTarget(PhotonPlayer g_player, int g_targetIndex) {
            NetworkDebug.Instance.Log(g_player.name + " failed at target: " + g_targetIndex);
            GameNetHandle.Instance.N2G_AnotherPlayerFailedAtTarget(g_player, g_targetIndex);
        }

        public void AnotherPlayerCleardGame(PhotonPlayer g_player) {
            NetworkDebug.Instance.Log(g_player.name + " cleard the game ");
            GameNetHandle.Instance.N2G_AnotherPlayerCleardGame(g_player);
        }

        public void AnotherPlayerUseItem(PhotonPlayer g_player, int g_itemIndex) {
            // Converts back from the int sent by SyncController.NotifyOthersPlayerUseItem.
            GameNetHandle.MULTIPLAYER_ITEM item = (GameNetHandle.MULTIPLAYER_ITEM) g_itemIndex;
            NetworkDebug.Instance.Log(g_player.name + "use item: " + item);
            GameNetHandle.Instance.N2G_AnotherPlayerUseItem(g_player, item);
        }
        // Private Methods
        void Setup() {
            _netPlayers.Clear();
            // Random.Range with ints excludes the upper bound, so the value is 0 to 4095. "D4"
            // pads it, so 42 becomes "ID0042".
            PhotonNetwork.playerName = "ID" + UnityEngine.Random.Range(0,4096).ToString("D4");
            _connectionCtrl.Setup();
            GameNetHandle.Instance.N2G_Setup();
        }

        void Connect() {
            // CONNECTING is set before the call so the state is current when the connection
            // callbacks arrive.
            _state = NETWORK_STATS.NETWORK_CONNECTING;
            _connectionCtrl.Connect();
        }

        void Disconnect() {
            PhotonNetwork.Disconnect();
        }

        void Reset() {
        }

        void setPlayerAndNotify() {
            // One flag per color slot, indexed by the color ordinal.
            bool[] pColor = new bool[5];
            // Colors already held by other players are marked first, so the local player picks a
            // free one.
            foreach(PhotonPlayer player in PhotonNetwork.playerList) {
                if (player != PhotonNetwork.player) {
                    markColorTaken(pColor, player.customProperties[key_playerColor]);
                }
            }

            Hashtable playerProp = new Hashtable();
            NetworkDebug.Instance.Log("set player properties: ");
            // New players start with a record of 10, progress 0, and a clear time of -1 until
            // LocalPlayerSetClearTime writes a real value.
            playerProp.Add(key_playerRecord, 10);
            playerProp.Add(key_playerProgress, (float) 0);
            playerProp.Add(key_playerClearTime, -1f);
            
            // Takes the lowest free slot. If the others hold 0 and 2, the local player gets 1. If
            // all five are taken, no color key is added.
            for(int i = 0 ; i < 5; i ++) {
                if (!pColor[i]) {
                    playerProp.Add(key_playerColor, i);
                    break;
                }
            }
            // All initial values are published in a single SetCustomProperties call.
            PhotonNetwork.player.SetCustomProperties(playerProp);
            NetworkDebug.Instance.Log("  record: " + PhotonNetwork.player.customProperties[key_playerRecord]);
            NetworkDebug.Instance.Log("  color: " + PhotonNetwork.player.customProperties[key_playerColor]);
            NetworkDebug.Instance.Log("  progress: " + PhotonNetwork.player.customProperties[key_playerProgress]);
            NetworkDebug.Instance.Log("  clear time  " + PhotonNetwork.player.customProperties[key_playerClearTime]);

            // add local player at first
            _netPlayers.Add(PhotonNetwork.player);
            // add others
            foreach(PhotonPlayer player in PhotonNetwork.playerList) {
                // The local player is already at index 0, so it is skipped here.
                if (player != PhotonNetwork.player) {
                     _netPlayers.Add(player);
                    markColorTaken(pColor, player.customProperties[key_playerColor]);

                }
            }
            // Once the local list is built, the game side is told first, and then the other
            // clients are asked to add this player.
            GameNetHandle.Instance.N2G_ConnectedToRoom();
            _syncCtrl.NotifyOthersAddNewPlayer();

        }

        /// <summary>
        /// Values that are not ints or fall outside the array are ignored, such as null from a
        /// player with no color set yet.
        /// </summary>
        static void markColorTaken(bool[] g_colors, object g_value) {
            if (g_value is int) {
                int index = (int) g_value;
                if (index >= 0 && index < g_colors.Length) {
                    g_colors[index] = true;
                }
            }
        }

        int[] generateGameInitParameter() {
            // Produces one value per target in 0 to 5, since the int upper bound is exclusive. The
            // array goes to every client through a buffered RPC, so all clients get the same
            // values.
            int[] initParm = new int[GameNetHandle.Instance.TargetCount];
            for(int i = 0; i < GameNetHandle.Instance.TargetCount; i ++ ) {
                initParm[i] = UnityEngine.Random.Range(0,6);
            }
            return initParm;
        }

    }
}
