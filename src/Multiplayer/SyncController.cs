/*
 * Wraps this object's PhotonView for RPC traffic. The Notify methods send RPCs, and the [RPC]
 * methods receive them on each targeted client and pass them to NetworkController. Countdown, game
 * init and target creation are sent buffered, so clients that join later still receive them. The
 * other calls go only to clients connected at the time. Rotate targets get a view id allocated by
 * their creator, and remote copies reuse it, so destroy requests by id reach the same object on
 * every client.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace Multiplayer {
    [RequireComponent(typeof(PhotonView))]
    public class SyncController : Photon.MonoBehaviour, IPunObservable {

        // Public Methods
        // MonoBehaviour
        public void OnPhotonSerializeView(PhotonStream g_stream, PhotonMessageInfo g_info) {
        }
        public void NotifyAllPlayersToStartCountDown() {
            // AllBuffered also runs the RPC on the sender, so the caller moves to PREPARATION the
            // same way as the others.
            photonView.RPC("RPC_StartCountDown", PhotonTargets.AllBuffered);
        }

        public void NotifyAllPlayersToInitGameWithSetting(int[] g_param) {
            photonView.RPC("RPC_InitGameWithSettings", PhotonTargets.AllBuffered, g_param);
        }

        public void NotifyOthersAddNewPlayer() {
            // Receivers append this player to their lists through NetworkController.AddPlayer.
            photonView.RPC("RPC_NotifyOthersAddNewPlayer", PhotonTargets.Others, PhotonNetwork.player);
        }

        public void NotifyOthersCreateNewRotateTarget(PhotonPlayer g_player, GameObject g_target) {

            // The id is allocated by the local client and sent along, so every copy of the target
            // shares one PhotonView id.
            int pViewId = PhotonNetwork.AllocateViewID();
            AttachNetComponentsToRotateTarget(g_player, g_target, pViewId);
            string g_targetName = g_target.name;
            // Takes the first run of digits in the object's name, so "Target12(Clone)" gives 12. A
            // name with no digits makes Convert.ToInt32 throw a FormatException.
            string numberOnly = Regex.Match(g_targetName, @"\d+").Value;
            int g_targetObjectId = Convert.ToInt32(numberOnly);
            Vector3 position = g_target.transform.position;
            // OthersBuffered skips the creator, which already has the object, and replays the call
            // to later joiners.
            photonView.RPC("RPC_NotifyOthersCreateNewRotateTarget", PhotonTargets.OthersBuffered,
                           g_player, g_targetObjectId, position, pViewId);
        }

        public void NotifyOthersPlayerClearTarget(PhotonPlayer g_player, int g_targetIndex) {
            photonView.RPC("RPC_PlayerClearTarget", PhotonTargets.Others, g_player, g_targetIndex);
        }
        public void NotifyOthersPlayerFailAtTarget(PhotonPlayer g_player, int g_targetIndex) {
            photonView.RPC("RPC_PlayerFailAtTarget", PhotonTargets.Others, g_player, g_targetIndex);
        }

        public void NotifyOthersPlayerClearGame(PhotonPlayer g_player) {
            photonView.RPC("RPC_PlayerClearGame", PhotonTargets.Others, g_player);
        }

        public void NotifyOthersPlayerUseItem(PhotonPlayer g_player, GameNetHandle.MULTIPLAYER_ITEM g_item) {
            // The enum is sent as an int and cast back in NetworkController.AnotherPlayerUseItem.
            int itemIndex = (int) g_item;
            photonView.RPC("RPC_PlayerUseItem", PhotonTargets.Others, g_player, itemIndex);
        }

        public void AttachNetComponetsToRotateTargetForPlayer(PhotonPlayer g_player, GameObject g_target, int g_pViewId) {
            AttachNetComponentsToRotateTarget(g_player, g_target, g_pViewId);
        }

        public void NotifyAllToDestoryTargetWithId(int g_pViewId) {
            // PhotonTargets.All includes this client.
            photonView.RPC("RPC_DestroyTargetWithId", PhotonTargets.All, g_pViewId);
        }
        // Private Methods
        // RPC functions
        [RPC]
        void RPC_StartCountDown() {
            NetworkController.Instance.StartCountDown();
        }

        [RPC]
        void RPC_InitGameWithSettings(int[] g_param) {
            NetworkController.Instance.InitGameWithSettings(g_param);
        }

        [RPC]
        void RPC_NotifyOthersAddNewPlayer(PhotonPlayer g_player) {
            NetworkDebug.Instance.Log("Add Player: " + g_player.name);
            NetworkController.Instance.AddPlayer(g_player);
        }

        [RPC]
        void RPC_NotifyOthersCreateNewRotateTarget(PhotonPlayer g_player, int g_targetObjectId,
                                                   Vector3 g_pos, int g_pViewId){
            NetworkController.Instance.CreateRotateTargetForPlayer(g_player, g_targetObjectId, g_pos, g_pViewId);
        }

        [RPC]
        void RPC_DestroyTargetWithId(int g_pViewId) {
            NetworkController.Instance.FindAndDestroyTargetWithId(g_pViewId);
        }

        [RPC]
        void RPC_PlayerClearTarget(PhotonPlayer g_player, int g_targetIndex) {
            NetworkController.Instance.AnotherPlayerClearTarget(g_player, g_targetIndex);
        }

        [RPC]
        void RPC_PlayerFailAtTarget(PhotonPlayer g_player, int g_targetIndex) {
            NetworkController.Instance.AnotherPlayerFailedAtTarget(g_player, g_targetIndex);
        }

        [RPC]
        void RPC_PlayerClearGame(PhotonPlayer g_player) {
            NetworkController.Instance.AnotherPlayerCleardGame(g_player);
        }

        [RPC]
        void RPC_PlayerUseItem(PhotonPlayer g_player, int g_itemIndex) {
            NetworkController.Instance.AnotherPlayerUseItem(g_player, g_itemIndex);
        }
        // call functions
        void AttachNetComponentsToRotateTarget(PhotonPlayer g_player, GameObject g_target, int g_pViewId) {

            // difference between local and network creation
            PhotonView target_view = g_target.GetPhotonView();
            // The id is set before isMine is read, because PUN derives ownership from the view id.
            target_view.viewID = g_pViewId;
            // Locally owned targets turn off CubeSyncView and report progress through
            // ProgressSyncView. Copies from other players keep CubeSyncView enabled.
            if (target_view.isMine) {
                g_target.GetComponent<CubeSyncView>().enabled = false;
                g_target.AddComponent<ProgressSyncView>();
            } else {
                g_target.GetComponent<CubeSyncView>().enabled = true;
            }
        }
    }
}
