/*
 * Periodically reports the progress of a locally owned rotate target. SyncController attaches it
 * to such targets.
 */
using UnityEngine;
using System.Collections;

namespace Multiplayer {
    public class ProgressSyncView : MonoBehaviour {
        IEnumerator _reportProcess;
        float _reportInterval = 1.0f;
        void Awake() {
            _reportProcess = progressReporter();
            // Every second, the object's z position is passed to
            // NetworkController.ReportLocalPlayerProgress.
            StartCoroutine(_reportProcess);
        }
        void OnDestroy() {
            // The stored enumerator is used to stop the loop, since the loop would otherwise never
            // end.
            StopCoroutine(_reportProcess);
        }
        IEnumerator progressReporter() {
            while(true) {
                yield return new WaitForSeconds(_reportInterval);
                NetworkController.Instance.ReportLocalPlayerProgress(transform.position.z);
            }
        }
    }
}
