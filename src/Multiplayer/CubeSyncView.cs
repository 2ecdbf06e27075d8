/*
 * Observed by the PhotonView of a player's block. The owner's copy sends how far along the runway the
 * block is and how it is turned; on another player's screen the copy, enabled there, glides to the
 * distance received in the lane it was placed in, and turns likewise.
 */
using UnityEngine;

namespace Multiplayer
{
	public class CubeSyncView : MonoBehaviour, IPunObservable
	{
		public float smoothing = 10f;

		private float m_z;
		private Quaternion m_rotation;
		private bool m_received;

		public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
		{
			if (stream.isWriting)
			{
				stream.SendNext(transform.position.z);
				stream.SendNext(transform.rotation);
			}
			else
			{
				m_z = (float)stream.ReceiveNext();
				m_rotation = (Quaternion)stream.ReceiveNext();
				m_received = true;
			}
		}

		void Update()
		{
			if (!m_received)
			{
				return;
			}
			Vector3 position = transform.position;
			position.z = Mathf.Lerp(position.z, m_z, Time.deltaTime * smoothing);
			transform.position = position;
			transform.rotation = Quaternion.Lerp(transform.rotation, m_rotation, Time.deltaTime * smoothing);
		}
	}
}
